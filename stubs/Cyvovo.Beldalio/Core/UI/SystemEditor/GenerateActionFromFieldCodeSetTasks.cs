// Stand-in for the model engine's graphical query (Cyvovo.Beldalio.Core.UI.SystemEditor.
// GraphicalQuery): turns field code set tasks (classifications) into action diagrams, one per
// task, each a "what" filter of the task's last result and the action the caller makes for it.
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes;
using Cyvovo.Core.UI.Progress;

namespace Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery
{
    public static class GenerateActionFromFieldCodeSetTasks
    {
        /// <summary>One diagram for every field code set task of the model.</summary>
        public static void SaveClassificationAsActions(QuadriModel model, Action<QuadriTaskDefinition, string> diagramCreated,
            Func<FieldCodeTaskSerializer, ActionDiagram, ExternalActionShape> createAction)
        {
            var tasks = new List<QuadriTaskDefinition>();
            model.TaskRoot.ForEachTaskDefinition(task => { if (task.TaskTypeTag == FieldCodeTaskSerializer.TAG) tasks.Add(task); });
            foreach (QuadriTaskDefinition task in tasks)
                diagramCreated(task, CreateDiagram(task, dia => { }, createAction));
        }

        /// <summary>
        /// One diagram for the field code set task and for each field code set task below it, made
        /// after the caller has registered its actions with the diagram.
        /// </summary>
        public static void Save1ClassificationPerRule(QuadriTaskDefinition fieldCodeSetDef, ProgressItem progress, Action<ActionDiagram> registerActions,
            Action<QuadriTaskDefinition, string> diagramCreated, Func<FieldCodeTaskSerializer, ActionDiagram, ExternalActionShape> createAction)
        {
            var tasks = new List<QuadriTaskDefinition> { fieldCodeSetDef };
            (fieldCodeSetDef as QuadriCompositeTaskDefinition)?.ForEachSubTaskType(t =>
            {
                if (t is QuadriTaskDefinition task && task.TaskTypeTag == FieldCodeTaskSerializer.TAG)
                    tasks.Add(task);
            });
            for (int i = 0; i < tasks.Count; i++)
            {
                progress.Report(tasks[i].Name, 100 * i / tasks.Count);
                diagramCreated(tasks[i], CreateDiagram(tasks[i], registerActions, createAction));
            }
        }

        private static string CreateDiagram(QuadriTaskDefinition task, Action<ActionDiagram> registerActions,
            Func<FieldCodeTaskSerializer, ActionDiagram, ExternalActionShape> createAction)
        {
            var diagram = new ActionDiagram();
            registerActions(diagram);
            diagram.AddFilter(task.LastExecution?.ResultQuery ?? new QuadriFeatureQuery(task.Model.ModelId));
            var serializer = new FieldCodeTaskSerializer();
            serializer.Initialize(task);
            try
            {
                ExternalActionShape shape = createAction(serializer, diagram);
                if (shape != null)
                    diagram.Steps[diagram.Steps.Count - 1].Item2.Add(shape);
            }
            finally
            {
                serializer.Uninitialize();
            }
            return diagram.SaveAsXml();
        }
    }
}
