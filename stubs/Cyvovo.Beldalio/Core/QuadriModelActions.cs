// Stand-in for the model engine (Cyvovo.Beldalio.Core): actions on a whole model.
using System.Collections.Generic;
using System.Linq;

namespace Cyvovo.Beldalio.Core
{
    public static class QuadriModelActions
    {
        /// <summary>
        /// Puts the changed features and net elements that no task produced (the non-result
        /// objects) into a new task in the task root, so that they are shared with a task. With
        /// wholeModel every such object counts, else only those with the given ids. No task is
        /// made (newTask is null) when there is no such object.
        /// </summary>
        public static void MakeGroupTaskOfNonResultObjects(QuadriModel model, string taskName, out int featureCount, out int netElementCount,
            out QuadriTaskDefinition newTask, bool wholeModel, List<int> featureIds, List<int> netElementIds)
        {
            var resultFeatures = new HashSet<int>();
            var resultNetElements = new HashSet<int>();
            model.TaskRoot.ForEachTaskDefinition(d =>
            {
                foreach (QuadriTaskExecution execution in d.Executions)
                {
                    if (execution.ResultQuery != null)
                        resultFeatures.UnionWith(model.FeatureList.Where(execution.ResultQuery.Matches).Select(f => f.FeatureId));
                    if (execution.NetElementResultQuery != null)
                        resultNetElements.UnionWith(execution.NetElementResultQuery.NetElementIds);
                }
            });

            List<int> features = model.FeatureList
                .Where(f => f.FeatureState != QuadriItemServerState.Unchanged && !resultFeatures.Contains(f.FeatureId) && (wholeModel || featureIds == null || featureIds.Contains(f.FeatureId)))
                .Select(f => f.FeatureId).ToList();
            List<int> netElements = model.NetElementList
                .Where(n => n.NetElementState != QuadriItemServerState.Unchanged && !resultNetElements.Contains(n.NetElementId) && (wholeModel || netElementIds == null || netElementIds.Contains(n.NetElementId)))
                .Select(n => n.NetElementId).ToList();
            featureCount = features.Count;
            netElementCount = netElements.Count;
            newTask = null;
            if (featureCount == 0 && netElementCount == 0)
                return;

            newTask = new QuadriTaskDefinition(model, taskName) { TaskTypeID = model.NewLocalTaskTypeId(), IsNew = true };
            var execution = new QuadriTaskExecution(newTask, taskName);
            if (featureCount > 0)
            {
                execution.ResultQuery = new QuadriFeatureQuery(model.ModelId) { SelectAll = false };
                execution.ResultQuery.SetFeatureInstances(features);
            }
            if (netElementCount > 0)
            {
                execution.NetElementResultQuery = new QuadriNetElementQuery();
                execution.NetElementResultQuery.NetElementIds.AddRange(netElements);
            }
            newTask.Executions.Add(execution);
            model.TaskRoot.Children.Add(newTask);
            model.MarkModified();
        }
    }
}
