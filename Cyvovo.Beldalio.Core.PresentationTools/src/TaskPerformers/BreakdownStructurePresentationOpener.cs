/*
 * Opens breakdown-structure presentations as tree-list split windows and keeps each window tied to
 * its task while it is open. PerformTask initializes the shared m_Serializer from the task and
 * builds the data sources through the ApplyData chain. It then creates a window tagged with the
 * task identifier, registers that identifier in the current binder's Presentations, and subscribes
 * to the window's Closed and the task's Deleted events; PresentationWindowClosed undoes those
 * steps. The current binder is tracked through the model-set-changed event so that its Saving
 * event reaches CurrentBinder_Saving. The shared serializer is initialized before each use and
 * uninitialized after it.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyvovo.Core;
using Cyvovo.Core.Application;
using Cyvovo.Core.IO;
using Cyvovo.Core.Model;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Core.Log;
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.Properties;
using Binder = Cyvovo.Beldalio.Core.IO.Binder;
using Cyvovo.Beldalio.Core.UI.SplitWindow;

namespace Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers
{
    /// <summary>
    /// Implements ITaskPerformer with the Open verb; TaskBeingPerformed returns null and Prepare
    /// returns false.
    /// </summary>
    class BreakdownStructurePresentationOpener : ITaskPerformer
    {
        #region Fields and Properties

        /// <summary>
        /// Static because the static ApplyData overloads log through it as well.
        /// </summary>
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// One serializer is reused for every task this performer opens or saves; its Tag also
        /// decides which tasks CanPerformTask accepts.
        /// </summary>
        protected readonly BreakdownStructureTaskSerializer m_Serializer;
        /// <summary>
        /// The binder whose Saving event is currently subscribed; it is changed only through
        /// SetCurrentBinder.
        /// </summary>
        protected Binder m_CurrentBinder;

        /// <summary>
        /// Set by EnsureViewBreakdownStructureTaskAndSerializer to the task whose ID the serializer
        /// reports as selected.
        /// </summary>
        QuadriTaskDefinition m_viewBreakdownStructureTask;

        private BreakdownStructureTaskSerializer m_viewBreakdownStructureTaskSerializer;

        public QuadriTaskDefinition TaskBeingPerformed
        { get { return null; } }

        public TaskPerformerVerb Verb
        {
            get
            {
                return TaskPerformerVerb.Open;
            }
        }
        public BreakdownStructurePresentationOpener()
        {
            m_Serializer = new BreakdownStructureTaskSerializer();
            // The handler keeps m_CurrentBinder in step with Beldalio.CurrentBinder when the model
            // set changes; the call below does the same for the binder present at construction.
            ApplicationBase.DataManager.CurrentModelSetChanged += DataManager_CurrentModelSetChanged;
            SetCurrentBinder(Beldalio.CurrentBinder);

            m_viewBreakdownStructureTask = null;
            m_viewBreakdownStructureTaskSerializer = null;
        }

        private void DataManager_CurrentModelSetChanged(object sender, EventArgs e)
        {
            SetCurrentBinder(Beldalio.CurrentBinder);
        }

        private void CurrentBinder_Saving(object sender, EventArgs e)
        {
            if (null == m_CurrentBinder)
                throw new InvalidOperationException("m_CurrentBinder not assigned");
            // Visits every open split window. Windows without a TaskIdentifier tag are skipped, as
            // are tasks not in the binder's presentations, tasks of another type and read-only
            // tasks. For each remaining task the shared serializer is initialized and then
            // uninitialized, so it is not left bound to one task.
            var windows = ApplicationBase.Instance.UI.WindowManager.FindAllWindowsByType(GetWindowDefinition().WindowType.ToString());
            foreach (var window in windows)
            {
                TaskIdentifier taskId = window.Tag as TaskIdentifier;
                if (null == taskId)
                    continue;
                QuadriTaskDefinition td = m_CurrentBinder.Presentations.FindTask(taskId);
                if (null != td && td.TaskTypeTag == m_Serializer.Tag)
                {
                    if (!td.ReadOnly)
                    {
                        m_Serializer.InitializeNormal(td);
                        m_Serializer.Uninitialize();
                    }
                }
            }
        }

        public bool CanPerformTask(QuadriTaskDefinition taskDefinition)
        {
            // Accepts a task only while a binder is current, and only when its type tag equals the
            // serializer definition's tag.
            return null != m_CurrentBinder && null != taskDefinition && taskDefinition.TaskTypeTag == Tag;
        }

        public TaskTypeDefinition Definition
        {
            get { return m_Serializer.Definition; }
        }

        /// <summary>
        /// Reads the selected task ID from m_Serializer, so it can only find a task while
        /// m_Serializer is initialized; PerformTask therefore calls it between InitializeNormal and
        /// Uninitialize. A new view serializer is created only for a BREAKDOWN_STRUCTURE task, and
        /// it is initialized from that task's last execution.
        /// </summary>
        private void EnsureViewBreakdownStructureTaskAndSerializer()
        {
            m_viewBreakdownStructureTask = GetSelectedTaskDefinition();
            if (null != m_viewBreakdownStructureTask)
            {
                if (m_viewBreakdownStructureTask.TaskTypeTag == "BREAKDOWN_STRUCTURE")
                {
                    m_viewBreakdownStructureTaskSerializer = new BreakdownStructureTaskSerializer();
                }

                if (null != m_viewBreakdownStructureTaskSerializer)
                    m_viewBreakdownStructureTaskSerializer.Initialize(m_viewBreakdownStructureTask.LastExecution);
            }
        }

        /// <summary>
        /// Returns null when the serializer is not initialized, no binder is current or the binder
        /// has no active model. Otherwise it looks up the selected task ID in the active model's
        /// task index and returns the result only if it is a QuadriTaskDefinition.
        /// </summary>
        private QuadriTaskDefinition GetSelectedTaskDefinition()
        {
            var serializer = m_Serializer;
            if (null == serializer || !serializer.IsInitialized)
                return null;

            if (null == Beldalio.CurrentBinder)
                return null;

            var model = Beldalio.CurrentBinder.ActiveModel;
            if (null == model)
                return null;

            var tt = model.TaskRoot.TaskIndex.FindTaskType(serializer.SelectedTaskID);
            var td = tt as QuadriTaskDefinition;
            return td;
        }


        public void PerformTask(QuadriTaskDefinition taskDefinition)
        {
            if (null == taskDefinition)
                throw new ArgumentNullException("taskDefinition");
            if (null == Beldalio.CurrentBinder)
                throw new InvalidOperationException("No current binder");

            // Everything up to Uninitialize reads from the serializer, which holds this task's
            // settings only while it is initialized.
            m_Serializer.InitializeNormal(taskDefinition);
            // Throws before any window is built if the split window definition is not registered.
            var windowDef = GetWindowDefinition();

            // ApplyData fills this with the selection, network element and temporary model
            // queries, plus the optional EDS and subtask queries, which the split window displays.
            var queries = new List<SourceDisplayDataPair>();
            ApplyData(m_Serializer, taskDefinition, queries);

            var tagValue = taskDefinition.GetIdentifier();
            m_Log.Debug(string.Format("PerformTask - Creating new window for task '{0}'", taskDefinition));
            var window = new SplitWindowCreator(queries, taskDefinition.Name, m_Serializer.Definition.Icon, tagValue, m_Serializer.BreakdownType, m_Serializer.SelectedTaskID).GetWindow();
            EnsureViewBreakdownStructureTaskAndSerializer();
            // CurrentBinder_Saving, FindWindowOfPresentationTask and PresentationWindowClosed use
            // this TaskIdentifier tag to map the window back to its task.
            window.Tag = tagValue;
            window.Image = m_Serializer.Definition.Icon;
            Beldalio.CurrentBinder.Presentations.Add(tagValue);

            // Both subscriptions are removed in PresentationWindowClosed; the Deleted handler
            // closes this window if the task is deleted while the window is open.
            window.Closed += PresentationClosed;
            taskDefinition.Deleted += taskDefinition_Deleted;

            FinishWindowCreation(window, taskDefinition);
            m_Serializer.Uninitialize();
        }

        private void TemporarySourceDisplayDataPairAddedToPresentationWindow(object sender, EventArgs e)
        {
            ApplicationBase.GetUserLogger(GetType()).Info(Resources.TempDataIsNotSavedToPresentationTask);
        }

        private void TemporarySourceDisplayDataPairRemovedToPresentationWindow(object sender, EventArgs e)
        {
            ApplicationBase.GetUserLogger(GetType()).Info(Resources.TempDataRemovedIsNotSavedToPresentationTask);
        }

        /// <summary>
        /// Resolves the task through the data manager's model with the tag's ModelId and that
        /// model's task index by TaskGuid, not through the binder's presentations. Returns null for
        /// a null window, a missing or non-TaskIdentifier tag, or a model that is not a
        /// QuadriModel.
        /// </summary>
        public static QuadriTaskDefinition FindTaskOfPresentationWindow(GraphicalWindow window)
        {
            var taskId = window?.Tag as TaskIdentifier;
            if (null == taskId)
                return null;

            var model = ApplicationBase.DataManager.FindModel(taskId.ModelId) as QuadriModel;
            var taskDefinition = model?.TaskTree.TaskIndex.FindTaskDefinition(taskId.TaskGuid);
            return taskDefinition;
        }

        /// <summary>
        /// Closes the window showing the deleted task, if there is one; a sender that is not a
        /// QuadriTaskDefinition is ignored.
        /// </summary>
        private void taskDefinition_Deleted(object sender, EventArgs e)
        {
            var taskDefinition = sender as QuadriTaskDefinition;
            if (null != taskDefinition)
            {
                var window = FindWindowOfPresentationTask(taskDefinition);
                m_Log.Debug(string.Format("taskDefinition_Deleted [presentationTask:{0}, closing window '{1}'?{2}]", taskDefinition, window?.Text, window != null));
                window?.Close();
            }
        }
        #endregion
        #region Internal support methods

        /// <summary>
        /// Hook for derived openers; by default it hands the window to BeldalioCreator to be
        /// opened.
        /// </summary>
        protected virtual void FinishWindowCreation(UiWindowBase window, QuadriTaskDefinition presentationTask)
        {
            BeldalioCreator.Instance.OpenCreatedWindow(window);
        }

        protected UiWindowDefinition GetWindowDefinition()
        {
            // The definition is looked up by its full type name; its WindowType is also used to
            // enumerate the open presentation windows.
            var windowDef = ApplicationBase.Instance.UI.WindowManager.FindWindowDefinitionByType("Cyvovo.Beldalio.Core.UI.SplitWindow.TreeListSplitWindow");
            if (null == windowDef)
                throw new InvalidOperationException(string.Format("Window definition for Split Window not found ({0})", "Cyvovo.Beldalio.Core.UI.SplitWindow.TreeListSplitWindow"));
            return windowDef;
        }

        public bool Prepare(TaskPerformerPrepareMode mode, QuadriTaskDefinition taskDefinition)
        {
            return false;
        }

        public string Tag
        {
            get
            {
                return m_Serializer.Definition.Tag;
            }
        }

        protected virtual void InitiateWindow(GraphicalWindow window, PresentationTaskSerializerBase serializer, QuadriTaskDefinition presentationTask, QuadriModel model)
        {
        }

        /// <summary>
        /// Rebuilds an existing window from a serializer: it sets the title to the task name and
        /// regenerates the queries. The view is then refreshed from the drawing rule's relative
        /// name or, when SaveWholeDrawingRule is set, from the full drawing rule XML. The window is
        /// opened only if it is not already open.
        /// </summary>
        public virtual void UpdateWindow(GraphicalWindow window, QuadriTaskDefinition presentationTask, PresentationTaskSerializerBase serializer)
        {
            if (null == window)
                throw new ArgumentNullException("window");
            if (null == presentationTask)
                throw new ArgumentNullException("presentationTask");
            if (null == serializer)
                throw new ArgumentNullException("serializer");

            window.Text = presentationTask.Name;

            var queries = new List<SourceDisplayDataPair>();
            ApplyData(serializer, presentationTask, queries);
            if (!serializer.SaveWholeDrawingRule)
                window.RefreshView(queries, serializer.DrawingRuleRelativeName);
            else
                window.RefreshViewWithXml(queries, serializer.DrawingRule);
            if (!window.IsOpen)
            {
                m_Log.Debug("UpdateWindow - window.Open(true)");
                window.Open(true);
                m_Log.Debug("/UpdateWindow - window.Open(true)");
            }
        }

        /// <summary>
        /// Entry point of the ApplyData chain: validates the arguments, then passes on the
        /// serializer's source selection and EDS task ID.
        /// </summary>
        public static void ApplyData(PresentationTaskSerializerBase serializer, QuadriTaskDefinition presentationTask, ICollection<SourceDisplayDataPair> queries)
        {
            if (null == serializer)
                throw new ArgumentNullException("serializer");
            if (null == presentationTask)
                throw new ArgumentNullException("presentationTask");
            if (null == queries)
                throw new ArgumentNullException("queries");

            m_Log.Debug(string.Format("ApplyData - Setting up queries for presentation '{0}'", presentationTask));

            // The source selection is assigned into a new QuadriSelection, so the later overloads
            // work on this object rather than on serializer.SourceSelection.
            var selection = new QuadriSelection();
            selection.Assign(serializer.SourceSelection);
            ApplyData(presentationTask, queries, selection, serializer.EDSTask);
        }

        public static void ApplyData(QuadriTaskDefinition presentationTask, ICollection<SourceDisplayDataPair> queries, QuadriSelection selection, int edsTaskId)
        {
            // Derives a network element query for the selection's model from its feature query;
            // unless that query selects everything, node selection is switched on.
            var netwQ = new QuadriNetElementQuery(selection.ModelId);
            netwQ.Assign(selection.FeatureQuery);
            if (!netwQ.SelectAll)
                netwQ.SelectNodes = true;

            ApplyData(presentationTask, queries, selection, netwQ, edsTaskId);
        }

        /// <summary>
        /// Appends to queries without clearing it. The selection, network element and temporary
        /// model queries are always added first, in that order, followed by an EDS task result and
        /// subtask results. For example, with edsTaskId 0 and a non-composite task, exactly three
        /// entries are appended.
        /// </summary>
        public static void ApplyData(QuadriTaskDefinition presentationTask, ICollection<SourceDisplayDataPair> queries, QuadriSelection selection, QuadriNetElementQuery netwQ, int edsTaskId)
        {
            // Add Queries / Datasets
            queries.Add(new SourceDisplayDataPair(new QueryObjectSetPair(selection)));
            queries.Add(new SourceDisplayDataPair(new QueryObjectSetPair(netwQ)));
            queries.Add(new SourceDisplayDataPair(new QueryObjectSetPair(new TemporaryModelQuery(selection.ModelId))));

            // Zero means no EDS task. Otherwise the task must exist in the presentation task's
            // index and its result provider must report a result; a provider that returns a null
            // query adds nothing and logs nothing.
            if (edsTaskId != 0)
            {
                ITaskPerformerRegistry tpr = Beldalio.TaskPerformerRegistry;
                QuadriTaskDefinition edsTask = presentationTask.TaskIndex.FindTaskDefinition(edsTaskId);

                if (edsTask != null)
                {
                    ITaskResultProvider trp = tpr.FindTaskResultProvider(edsTask.TaskTypeTag);
                    if (trp != null && trp.HasResult(edsTask))
                    {
                        IQuery taskResult = trp.GetTaskResult(edsTask);
                        if (taskResult != null)
                        {
                            queries.Add(new SourceDisplayDataPair(new QueryObjectSetPair(taskResult)));
                        }
                    }
                    else
                    {
                        m_Log.Warn($"No result found for EDS Task {edsTaskId}-'{edsTask}'.");
                    }
                }
                else
                {
                    m_Log.Warn($"EDS Task with ID {edsTaskId} not found.");
                }
            }

            // Add the result queries of the sub tasks if the presentationTask is a composite/parent task
            if (presentationTask is QuadriCompositeTaskDefinition composite)
            {
                List<ITaskType> subtasks = composite.SubTaskTypes.ToList();
                if (subtasks != null)
                {
                    foreach (ITaskType t in subtasks)
                    {
                        var subTask = (QuadriTaskDefinition)t;
                        if (subTask == null)
                            continue;

                        // Each subtask contributes the result query of its last execution, if that
                        // query is not null.
                        var subQuery = subTask.LastExecution.ResultQuery;
                        if (subQuery != null)
                            queries.Add(new SourceDisplayDataPair(new QueryObjectSetPair(subQuery)));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first open split window whose tag equals the task's identifier under
        /// TaskIdentifier's == comparison, or null if none matches.
        /// </summary>
        public GraphicalWindow FindWindowOfPresentationTask(QuadriTaskDefinition taskDefinition)
        {
            if (null == taskDefinition)
                throw new ArgumentNullException("taskDefinition");
            var windows = ApplicationBase.Instance.UI.WindowManager.FindAllWindowsByType(GetWindowDefinition().WindowType.ToString());

            var id = taskDefinition.GetIdentifier();
            var result = windows
                .Where(window => id == window.Tag as TaskIdentifier)
                .Cast<GraphicalWindow>()
                .FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Undoes the subscriptions and the registration made in PerformTask. The Deleted handler
        /// and the Presentations entry are cleaned up only while a binder is current, and the task
        /// is looked up in that current binder.
        /// </summary>
        protected virtual void PresentationWindowClosed(UiWindowBase window)
        {
            window.Closed -= PresentationClosed;

            var tagId = window.Tag as TaskIdentifier;
            if (null != tagId && Beldalio.HasCurrentBinder)
            {
                var presentation = Beldalio.CurrentBinder.Presentations;
                var td = presentation.FindTask(tagId);
                if (null != td)
                    td.Deleted -= taskDefinition_Deleted;
                presentation.Remove(tagId);
            }

            m_Log.DebugFormat("Presentation window closed [Name: {0}, Type: {1}]", window.Text, window.GetType());
        }

        private void PresentationClosed(object sender, EventArgs e)
        {
            var window = (UiWindowBase)sender;
            if (null == window)
                return;
            PresentationWindowClosed(window);
        }


        /// <summary>
        /// Moves the Saving subscription from the previous binder to the new one. Returning early
        /// for the same binder keeps the handler from being subscribed twice; a null binder leaves
        /// nothing subscribed.
        /// </summary>
        private void SetCurrentBinder(Binder binder)
        {
            // if the binder has not changed we don't need to do anything
            if (m_CurrentBinder == binder)
                return;

            if (null != m_CurrentBinder)
                m_CurrentBinder.Saving -= CurrentBinder_Saving;

            m_CurrentBinder = binder;

            if (null != binder)
                binder.Saving += CurrentBinder_Saving;
        }
        #endregion
    }
}
