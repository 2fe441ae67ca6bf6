/*
 * Opens presentation windows for presentation tasks and keeps each window tied to its task.
 * PerformTask loads the task into the shared serializer and looks for an open window whose Tag
 * holds the same TaskIdentifier. If one exists, it either refreshes that window in place or closes
 * it, keeping its sight, and builds a replacement from the queries that ApplyData assembles. New
 * windows are registered in the current binder's presentation list and hooked to close, delete and
 * drawing-rule events. Those events unregister the window, close it, or write its drawing rule
 * back into the task. m_CurrentBinder follows the data manager's current model set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using log4net;

using Cyvovo.Core;
using Cyvovo.Core.Application;
using Cyvovo.Core.Exceptions;
using Cyvovo.Core.Execution;
using Cyvovo.Core.IO;
using Cyvovo.Core.Log;
using Cyvovo.Core.Model;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Core.XMLFile;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.Properties;

namespace Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers
{
    /// <summary>
    /// Base class for opening presentation windows
    /// </summary>
    public abstract class PresentationOpenerBase : ITaskPerformer
    {
        /// <summary>
        /// One serializer instance is shared by every path here; each path calls InitializeNormal
        /// with a task before reading it. Values read between that call and Uninitialize belong to
        /// whichever task was initialized last.
        /// </summary>
        protected readonly PresentationTaskSerializerBase m_Serializer;
        /// <summary>
        /// While this is null, CanPerformTask returns false and PerformTask throws.
        /// </summary>
        protected Binder m_CurrentBinder;

        /// <summary>
        /// The WindowType of this definition is used both to create windows and, in
        /// FindWindowOfPresentationTask, to search for existing ones.
        /// </summary>
        protected abstract UiWindowDefinition GetWindowDefinition();
        protected PresentationOpenerBase(PresentationTaskSerializerBase taskSerializer)
        {
            m_Serializer = taskSerializer;

            // Keeps m_CurrentBinder in step whenever the data manager switches model sets.
            ApplicationBase.DataManager.CurrentModelSetChanged += DataManager_CurrentModelSetChanged;
            // Picks up the binder that is already current, since the event only reports later
            // changes.
            SetCurrentBinder(Beldalio.CurrentBinder);
        }

        private void DataManager_CurrentModelSetChanged(object sender, EventArgs e)
        {
            this.SetCurrentBinder(Beldalio.CurrentBinder);
        }

        /// <summary>
        /// Attached to the current binder's Saving event by SetCurrentBinder.
        /// </summary>
        void CurrentBinder_Saving(object sender, EventArgs e)
        {
        }

        #region Static methods
        /// <summary>
        /// Gets the sight xml.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <returns></returns>
        public static StringBuilder GetSightXml(UiFormBase window)
        {
            // Returns null when the window is not an IZoom or cannot write its sight, so callers
            // must check for null.
            IZoom zoom = window as IZoom;

            if (zoom == null || !zoom.GetCapabilities().HasFlag(ZoomCapabilities.WriteSightToXml))
            {
                return null;
            }

            // Fragment conformance lets the zoom write content that is not wrapped in a single
            // document root.
            XmlWriterSettings settings = new XmlWriterSettings
            {
                ConformanceLevel = ConformanceLevel.Fragment
            };
            StringBuilder sb = new StringBuilder();

            XmlWriter writer = XmlWriter.Create(sb, settings);

            zoom.WriteSightToXML(writer);

            // Flushing pushes everything the writer has buffered into sb before the builder is
            // returned.
            writer.Flush();
            writer.Close();

            return sb;
        }
        #endregion

        #region ITaskPerformer Members

        public bool CanPerformTask(QuadriTaskDefinition taskDefinition)
        {
            // A task is handled only when its type tag equals the tag of this opener's task type
            // definition.
            return m_CurrentBinder != null && taskDefinition != null && taskDefinition.TaskTypeTag == Tag;
        }

        public TaskTypeDefinition Definition => m_Serializer.Definition;

        public void PerformTask(QuadriTaskDefinition taskDefinition)
        {
            if (taskDefinition == null)
            {
                throw new ArgumentNullException("taskDefinition");
            }

            if (m_CurrentBinder == null)
            {
                throw new InvalidOperationException("No current binder");
            }

            // Every serializer property read below, including SaveWholeDrawingRule, DrawingRule
            // and SightXmlData, reflects this task only after this call.
            m_Serializer.InitializeNormal(taskDefinition);

            // Matching is by the TaskIdentifier stored in the window's Tag, not by window title.
            GraphicalWindow existingWindow = FindWindowOfPresentationTask(taskDefinition);

            m_Log.Debug(
                $"PerformTask [task:{taskDefinition}, ExistingWindow:{existingWindow?.Text}]");

            if (existingWindow != null)
            {
                // Stored data is no longer correct; close window and open again
                if (existingWindow.DrawingRuleFromXmlString != m_Serializer.SaveWholeDrawingRule)
                {
                    // Remember sight when closing existing window (unless 'read only'-task)
                    if (!taskDefinition.ReadOnly)
                    {
                        // The sight is captured before closing so that RestoreSight can reapply it
                        // to the replacement window through SightXmlData.
                        StringBuilder sightXml = GetSightXml(existingWindow);
                        if (sightXml != null)
                        {
                            m_Serializer.SightXmlData = sightXml.ToString();
                        }
                    }

                    m_Log.Debug(
                        "PerformTask - Closing existing window '" + existingWindow.Text + "'");

                    // Closing fires PresentationClosed, which unregisters the task; execution then
                    // falls through and creates a replacement window.
                    existingWindow.Close();
                }
                else
                {
                    m_Log.Debug(
                        "PerformTask - Updating existing window '" + existingWindow.Text +
                        "'");

                    // The drawing-rule mode still matches, so the window keeps its identity and
                    // only its title, queries and drawing rule are refreshed. For example, a
                    // window built from a rule name while the task still saves by name ends up
                    // here.
                    UpdateWindow(existingWindow, taskDefinition, m_Serializer);
                    return;
                }
            }

            // Open pres window, update data
            UiWindowDefinition presentationWindowDefinition = GetWindowDefinition();

            // Fills the list in a fixed order: selection, net elements, temporary data, then any
            // EDS and composite sub-task results.
            List<SourceDisplayDataPair> queries = new List<SourceDisplayDataPair>();
            ApplyData(m_Serializer, taskDefinition, queries);

            m_Log.Debug(
                $"PerformTask - Creating new window for task '{taskDefinition}' [EmbeddedDrawingRules:{m_Serializer.SaveWholeDrawingRule}]");

            UiWindowBase window;
            // If the whole rule is not saved, the window loads a drawing rule by its relative
            // name; otherwise the rule XML stored in the task is used.
            if (!m_Serializer.SaveWholeDrawingRule)
            {
                window = BeldalioCreator.Instance.CreateNewWindow(
                    presentationWindowDefinition, queries, 
                    taskDefinition.Name, m_Serializer.DrawingRuleRelativeName);
            }
            else
            {
                string xml = m_Serializer.DrawingRule;
                if(!string.IsNullOrEmpty(xml))
                {
                    window = BeldalioCreator.Instance.CreateNewWindowWithDrawingRuleXML(
                        presentationWindowDefinition, queries,
                        taskDefinition.Name, xml);
                }
                else
                {
                    // With no stored XML, no window is created and the method ends after logging.
                    m_Log.ErrorFormat("Save Whole Drawing Rule is true but drawingrule in task is empty. " +
                        "Please uncheck and check the Save Whole Drawing rule checkbox for the task again ");
                    return;
                }  
            }
            
            // The identifier in Tag is what FindWindowOfPresentationTask,
            // FindTaskOfPresentationWindow and PresentationWindowClosed use to link the window
            // back to its task.
            TaskIdentifier taskIdentifier = taskDefinition.GetIdentifier();
            window.Tag = taskIdentifier;
            window.Image = m_Serializer.Definition.Icon;
            
            // PresentationWindowClosed removes this entry again when the window closes.
            Beldalio.CurrentBinder.Presentations.Add(taskIdentifier);
            

            // Both subscriptions are undone in PresentationWindowClosed when the task can still be
            // found in the binder's list.
            window.Closed += PresentationClosed;
            taskDefinition.Deleted += taskDefinition_Deleted;

            var geoWindow = window as GraphicalWindow;
            if (geoWindow != null)
            {
                // Later drawing-rule edits in this window are written back into the task by
                // WinOnDrawingRuleXmlChanged.
                geoWindow.DrawingRuleXmlChanged += WinOnDrawingRuleXmlChanged;
                InitiateWindow(geoWindow, m_Serializer, taskDefinition, taskDefinition.Model);                

                //Add functionality to give warning when temp data (selections) added to presentation task window
                geoWindow.TemporarySourceDisplayDataPairAdded += TemporarySourceDisplayDataPairAddedToPresentationWindow;
                // These temporary-data handlers only tell the user that temporary data is not
                // stored in the task; nothing is saved.
                geoWindow.TemporarySourceDisplayDataPairRemoved += TemporarySourceDisplayDataPairRemovedToPresentationWindow;
            }

            // The window is opened here, before the cache path and sight are applied.
            FinishWindowCreation(window, taskDefinition);

            if (geoWindow != null)
            {
                geoWindow.PrerenderedCachePath = m_Serializer.PrerenderedCachePath;
            }

            // This runs before Uninitialize because it reads SightXmlData from the serializer,
            // which may hold the sight taken from a closed window.
            RestoreSight(window);

            m_Serializer.Uninitialize();
            
            m_Log.DebugFormat("Presentation window opened [Name: {0}, Type: {1}]", window.Text, window.GetType());
        }

        private void TemporarySourceDisplayDataPairAddedToPresentationWindow(object sender, EventArgs e)
        {
            IUserLog logger = ApplicationBase.GetUserLogger(GetType());
            logger.Info(Resources.TempDataIsNotSavedToPresentationTask);
        }

        private void TemporarySourceDisplayDataPairRemovedToPresentationWindow(object sender, EventArgs e)
        {
            IUserLog logger = ApplicationBase.GetUserLogger(GetType());
            logger.Info(Resources.TempDataRemovedIsNotSavedToPresentationTask);
        }

        /// <summary>
        /// Returns null when the window is null, its Tag is not a TaskIdentifier, the model is
        /// missing or not a QuadriModel, or the task GUID is not in the model's task index.
        /// </summary>
        public static QuadriTaskDefinition FindTaskOfPresentationWindow(GraphicalWindow window)
        {
            var taskIdentifier = window?.Tag as TaskIdentifier;
            if (null == taskIdentifier)
            {
                return null;
            }

            var model = ApplicationBase.DataManager.FindModel(taskIdentifier.ModelId) as QuadriModel;
            var task = model?.TaskTree.TaskIndex.FindTaskDefinition(taskIdentifier.TaskGuid);
            return task;
        }

        private void WinOnDrawingRuleXmlChanged(object sender, EventArgs eventArgs)
        {
            // Only GraphicalWindow instances are subscribed to this event, so the cast matches the
            // sender.
            var window = (GraphicalWindow)sender;

            QuadriTaskDefinition taskDef = FindTaskOfPresentationWindow(window);
            IUserLog logger = ApplicationBase.GetUserLogger(GetType());
            // A read-only or unresolvable task is left unchanged; the user is only told why
            // nothing was saved.
            if (taskDef == null || taskDef.ReadOnly)
            {
                logger.Info(string.Format(Resources.DrawingRulesNotPossibleToSaveToTask, taskDef == null
                    ? Resources.TaskIsNull
                    : Resources.TaskIsReadonly));
                return;
            }

            m_Log.Debug(
                $"WinOnDrawingRuleXmlChanged [window:" + window.Text + "]");

            // quick and dirty... See #1404201
            m_Serializer.InitializeNormal(taskDef);
            // The serializer is loaded with this window's task just long enough to store the
            // window's current drawing rule XML in it.
            m_Serializer.DrawingRule = window.DrawingRuleXml;
            m_Serializer.Uninitialize();

            // Stamping the last execution with the current time marks the task as changed.
            QuadriTaskExecution exec = taskDef.LastExecution;
            if (exec != null)
            {
                exec.Time = DateTime.Now;
            }

            logger.Info(Resources.SavedToTask);
        }

        void taskDefinition_Deleted(object sender, EventArgs e)
        {
            QuadriTaskDefinition presentationTask = sender as QuadriTaskDefinition;
            if (presentationTask != null)
            {
                // Closing the window also runs PresentationClosed, which unregisters the deleted
                // task.
                var window = FindWindowOfPresentationTask(presentationTask);
                m_Log.Debug(
                    $"taskDefinition_Deleted [presentationTask:{presentationTask}, closing window '{window?.Text}'?{(window != null)}]");

                window?.Close();
            }
        }

        /// <summary>
        /// By default the window is simply opened; subclasses can override this to open it
        /// differently.
        /// </summary>
        protected virtual void FinishWindowCreation(UiWindowBase window, QuadriTaskDefinition presentationTask)
        {
            BeldalioCreator.Instance.OpenCreatedWindow(window);
        }

        #endregion

        #region ITaskPerformer Members

        /// <summary>
        /// Always reports that no preparation took place.
        /// </summary>
        public bool Prepare(TaskPerformerPrepareMode mode, QuadriTaskDefinition taskDefinition)
        {
            return false;
        }

        public QuadriTaskDefinition TaskBeingPerformed => null;

        public string Tag => m_Serializer.Definition.Tag;

        public TaskPerformerVerb Verb => TaskPerformerVerb.Run;

        #endregion

        /// <summary>
        /// Called only for GraphicalWindow instances during creation, after the drawing-rule
        /// handler is attached and before the window is opened.
        /// </summary>
        protected virtual void InitiateWindow(GraphicalWindow window,
            PresentationTaskSerializerBase serializer, QuadriTaskDefinition presentationTask, QuadriModel model)
        {
            // Implement in children
        }

        /// <summary>
        /// Throws on any null argument. The serializer must already be initialized with
        /// presentationTask, because its drawing rule settings are read here.
        /// </summary>
        public virtual void UpdateWindow(GraphicalWindow window, QuadriTaskDefinition presentationTask,
            PresentationTaskSerializerBase serializer)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            if (presentationTask == null)
            {
                throw new ArgumentNullException("presentationTask");
            }

            if (serializer == null)
            {
                throw new ArgumentNullException("serializer");
            }

            window.Text = presentationTask.Name;

            List<SourceDisplayDataPair> queries = new List<SourceDisplayDataPair>();
            ApplyData(serializer, presentationTask, queries);

            if (!serializer.SaveWholeDrawingRule)
            {
                window.RefreshView(queries, serializer.DrawingRuleRelativeName);
            }
            else
            {
                window.RefreshViewWithXml(queries, serializer.DrawingRule);
            }

            // Reopens a window that is not currently open, for example one that was hidden.
            if (!window.IsOpen)
            {
                m_Log.Debug( $"UpdateWindow - window.Open(true)" );
                window.Open(true);
                m_Log.Debug( $"/UpdateWindow - window.Open(true)" );
            }
        }

        /// <summary>
        /// Tries the stored sight XML first, then ZoomExtents, then ZoomAll, and stops at the first
        /// option the window supports and that succeeds.
        /// </summary>
        protected void RestoreSight(UiWindowBase window)
        {
            IZoom zoom = window as IZoom;
            if (zoom == null)
            {
                return;
            }

            ZoomCapabilities capabilities = zoom.GetCapabilities();

            // ReadSightFromXml returns false when no sight is stored, which lets the zoom
            // fallbacks run.
            if (capabilities.HasFlag(ZoomCapabilities.ReadSightFromXml) && ReadSightFromXml(zoom))
            {
                return;
            }
            if (capabilities.HasFlag(ZoomCapabilities.ZoomExtents))
            {
                zoom.ZoomExtents();
                return;
            }
            if (capabilities.HasFlag(ZoomCapabilities.ZoomAll))
            {
                zoom.ZoomAll();
                return;
            }
        }

        /// <summary>
        /// Returns false for a null window or empty XML. Otherwise the document element is handed
        /// to the window as the sight, and malformed XML makes LoadXml throw.
        /// </summary>
        public static bool GotoSight(IZoom window, string xml)
        {
            if (!string.IsNullOrEmpty(xml) && window != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);

                XmlElement sightNode = doc.DocumentElement;
                if (sightNode != null)
                {
                    window.ReadSightFromXML(sightNode);
                    return true;
                }
            }
            return false;
        }

        private bool ReadSightFromXml(IZoom zoom)
        {
            string data = m_Serializer.SightXmlData;
            return GotoSight(zoom, data);
        }

        /// <summary>
        /// Throws on any null argument. It builds a new QuadriSelection, assigns the serializer's
        /// source selection to it, and passes it on with the serializer's EDS task id.
        /// </summary>
        public static void ApplyData(PresentationTaskSerializerBase serializer, QuadriTaskDefinition presentationTask, ICollection<SourceDisplayDataPair> queries)
        {
            if (serializer == null)
                throw new ArgumentNullException("serializer");
            if (presentationTask == null)
                throw new ArgumentNullException("presentationTask");
            if (queries == null)
                throw new ArgumentNullException("queries");

            m_Log.Debug(
                $"ApplyData - Setting up queries for presentation '{presentationTask}'");

            QuadriSelection selection = new QuadriSelection();
            selection.Assign(serializer.SourceSelection);
            ApplyData(presentationTask, queries, selection, serializer.EDSTask);
        }

        public static void ApplyData(QuadriTaskDefinition presentationTask, ICollection<SourceDisplayDataPair> queries, 
            QuadriSelection selection, int edsTaskId)
        {
            // The net element query uses the selection's model and feature query.
            QuadriNetElementQuery q = new QuadriNetElementQuery(selection.ModelId);

            // Drawing surface calls all objects by themselves, so it's not necessary
            // to call netElement separately ->but if only nodes are called, then separately
            q.Assign(selection.FeatureQuery);
            // When the query does not select everything, nodes are switched on explicitly so they
            // are still drawn.
            if (!q.SelectAll)
            {
                q.SelectNodes = true;
            }

            ApplyData(presentationTask, queries, selection, q, edsTaskId);
        }

        /// <summary>
        /// Appends to queries without clearing it. For example, with edsTaskId 0 and a composite
        /// task with two sub-tasks that both have result queries, five entries are added.
        /// </summary>
        public static void ApplyData(QuadriTaskDefinition presentationTask, ICollection<SourceDisplayDataPair> queries,
            QuadriSelection selection, QuadriNetElementQuery netwQ, int edsTaskId)
        {

            // Add selection
            queries.Add(new SourceDisplayDataPair(new QueryObjectSetPair(selection)));
            // Add the net element 
            queries.Add(new SourceDisplayDataPair(new QueryObjectSetPair(netwQ)));

            //Add temporary query
            queries.Add(new SourceDisplayDataPair(new QueryObjectSetPair(new TemporaryModelQuery(selection.ModelId))));

            // An id of 0 means no EDS task is linked, so no result query is added.
            if (edsTaskId != 0)
            {
                var registry = Beldalio.TaskPerformerRegistry;
                var edsTask = presentationTask.TaskIndex.FindTaskDefinition(edsTaskId);
                if(edsTask != null)
                {
                    var edsProvider = registry.FindTaskResultProvider(edsTask.TaskTypeTag);
                    // When the provider is missing or has no result, a warning is logged; a null
                    // result from GetTaskResult is skipped without a warning.
                    if (edsProvider != null && edsProvider.HasResult(edsTask))
                    {
                        var result = edsProvider.GetTaskResult(edsTask);
                        if(result != null)
                        {
                            queries.Add(new SourceDisplayDataPair(new QueryObjectSetPair(result)));
                        }
                    }
                    else
                    {
                        m_Log.Warn( $"No result found for EDS Task {edsTaskId}-\'{edsTask}\'.");
                    }
                } else
                {
                    m_Log.Warn($"EDS Task with ID {edsTaskId} not found.");
                }
            }

            // Add all sets if we are a composite task
            QuadriCompositeTaskDefinition comp = presentationTask as QuadriCompositeTaskDefinition;
            // For composite tasks, each sub-task's last result query is added; sub-tasks with no
            // execution or no result are skipped.
            if (comp != null)
            {
                List<ITaskType> subTasks = comp.SubTaskTypes.ToList();
                if (subTasks != null)
                {
                    foreach (var subTaskType in subTasks)
                    {
                        // A direct cast, so a sub-task type that is not a QuadriTaskDefinition
                        // throws InvalidCastException.
                        QuadriTaskDefinition subTaskDef = (QuadriTaskDefinition)subTaskType;
                        if (subTaskDef != null)
                        {
                            QuadriFeatureQuery query = subTaskDef.LastExecution?.ResultQuery;
                            if (query != null)
                            {
                                queries.Add(new SourceDisplayDataPair(new QueryObjectSetPair(query)));
                            }
                        }
                    }
                }

            }





        }

        /// <summary>
        /// Throws on a null task. It searches only windows of this opener's window type, compares
        /// Tag identifiers with ==, and returns the first match or null. Cast throws if a matching
        /// window is not a GraphicalWindow.
        /// </summary>
        public GraphicalWindow FindWindowOfPresentationTask(QuadriTaskDefinition taskDefinition)
        {
            if (taskDefinition == null)
            {
                throw new ArgumentNullException("taskDefinition");
            }

            List<UiWindowBase> windows = ApplicationBase.Instance.UI.WindowManager.FindAllWindowsByType(
                GetWindowDefinition().WindowType.ToString());

            TaskIdentifier taskIdentifier = taskDefinition.GetIdentifier();

            var window = windows
                .Where(candidate => taskIdentifier == candidate.Tag as TaskIdentifier)
                .Cast<GraphicalWindow>()
                .FirstOrDefault();

            return window;
        }

        /// <summary>
        /// Detaches the handlers attached in PerformTask and removes the task from the current
        /// binder's presentation list; without a current binder only the Closed handler is removed.
        /// </summary>
        protected virtual void PresentationWindowClosed(UiWindowBase window)
        {
            window.Closed -= PresentationClosed;

            TaskIdentifier taskIdentifier = window.Tag as TaskIdentifier;
            if (taskIdentifier != null && Beldalio.HasCurrentBinder)
            {

                OpenedPresentationTaskList presentations = Beldalio.CurrentBinder.Presentations;
                QuadriTaskDefinition taskDef = presentations.FindTask(taskIdentifier);
                if (taskDef != null)
                {
                    taskDef.Deleted -= taskDefinition_Deleted;
                }
                presentations.Remove(taskIdentifier);         
            }

            m_Log.DebugFormat("Presentation window closed [Name: {0}, Type: {1}]", window.Text, window.GetType());
        }

        /// <summary>
        /// Forwards to the virtual PresentationWindowClosed so subclasses can add their own
        /// cleanup.
        /// </summary>
        private void PresentationClosed(object sender, EventArgs e)
        {
            var window = (UiWindowBase)sender;
            if (window == null)
            {
                return;
            }

            PresentationWindowClosed(window);
        }

        /// <summary>
        /// Does nothing when the binder is unchanged; otherwise it moves the Saving subscription
        /// from the old binder to the new one, so at most one binder stays subscribed.
        /// </summary>
        private void SetCurrentBinder(Binder binder)
        {
            if (m_CurrentBinder == binder)
            {
                return;
            }

            if (m_CurrentBinder != null)
            {
                m_CurrentBinder.Saving -= CurrentBinder_Saving;
            }
            m_CurrentBinder = binder;
            if (binder != null)
            {
                binder.Saving += CurrentBinder_Saving;
            }
        }

        /// <summary>
        /// A single static logger, named after this base class, is shared by all subclasses and
        /// used by the static ApplyData overloads.
        /// </summary>
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
