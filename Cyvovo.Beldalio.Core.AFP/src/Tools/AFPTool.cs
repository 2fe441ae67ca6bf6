using System;

using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.Interaction;
using Cyvovo.Core.Model;
using Cyvovo.Core.QuadriModel;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Controls;

using System.Windows.Forms;

using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.Network.Interactions;
using Cyvovo.Beldalio.Core.Tools.Utilities;
using AFP = Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Properties;

using VNBeldalio = Cyvovo.Beldalio.Beldalio;


namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    /// <summary>
    /// AFP Tool
    /// </summary>
    ///////////////////////////////////////////////////////////////////////////
    public class AFPTool : TaskPerformerComprehensiveTool
    {
        /// <summary>
        /// Registered once per tool instance with the global registry so tasks of this type can be
        /// run in batch.
        /// </summary>
        private AFPToolTaskPerformer m_AFPRunner;
        /// <summary>
        /// Active tool to modify properties
        /// </summary>
        protected PropertySetTool m_propertySetTool;
        /// <summary>
        /// Tool to select input data.
        /// </summary>
        protected FeatureQueryToolEx m_inputData;

        // Flag avoid reentrance
        private bool m_Updating = false;

        // Flag confirm
        private bool m_isConfirm = false;

        // Flag to undo
        private bool m_WasUndoActive;

        public AFPTool()
            : base(new AFPToolOptions())
        {
            m_AFPRunner = new AFPToolTaskPerformer();
            // Registration happens in the constructor, so every tool instance adds another
            // performer.
            VNBeldalio.TaskPerformerRegistry.Register(m_AFPRunner);
        }


        protected override void SetupSubTools(System.Collections.Generic.IList<ToolBase> subTools)
        {
            m_propertySetTool = new PropertySetTool();
            subTools.Add(m_propertySetTool);

            m_inputData = new FeatureQueryToolEx("InputData", Options);
            subTools.Add(m_inputData);

            // Keeps Options.Selection equal to the input-data tool's query whenever that tool
            // changes.
            m_inputData.Options.Changed += InputData_Changed;
        }

        /// <summary>
        /// Sync selection with the inputdata
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputData_Changed(object sender, EventArgs e)
        {
            Options.Selection = m_inputData.Options.SelectionQuery;
        }

        // Summary:
        //     Gets whether the tool can activate.
        //
        // Parameters:
        //   args:
        //     Arguments used to evaluate if the tool should be activated.
        //
        // Returns:
        //     True if the tool can activate otherwise False.
        public override bool CanActivate(ToolActivationArgs args)
        {           
            var binder = Binder.Current;
            if (binder == null)
            {
                return false;
            }

            var currentModel = binder.ActiveModel;
            if (currentModel == null)
            {
                return false;
            }

            return base.CanActivate(args);
        }

        protected override void Enter()
        {
            base.Enter();

            // Must run before the model events are attached and the undo recording starts, because
            // Exit uses Options.CurrentModel to undo both.
            var model = Helper.EnsureCurrentModel();

            // Flag confirm as soon as we start
            m_isConfirm = false;

            model.ObjectsAdded += Model_ObjectsAdded;
            model.ObjectsRemoved += Model_ObjectsRemoved;
            model.ObjectsUpdated += Model_ObjectsUpdated;

            Options.CurrentModel = model;
            // The start date is taken on entry; it is passed to runs and rule edits and stored as
            // the task's version date on confirm.
            Options.StartDate = DateTime.Now;


            // Undo

            // Ensure enough undo
            if (model != null)
            {
                m_inputData.Options.CurrentModel = model;

                // Changes are recorded from entry. Exit passes !m_isConfirm to EndRecordChanges,
                // so the session can be rolled back unless it was confirmed.
                model.BeginRecordChanges();

                // Always activate undo, always keeping track of whether it was active
                m_WasUndoActive = model.IsUndoActive();
                model.ActivateUndo(true);
            }
        }

        private void Model_ObjectsUpdated(object sender, ObjectModelEventArgs e)
        {
            Options.UpdateResultFeature(e.ObjectCollection, false);
        }

        private void Model_ObjectsRemoved(object sender, ObjectModelEventArgs e)
        {
            // Removed objects are passed with true; added and updated objects use false.
            Options.UpdateResultFeature(e.ObjectCollection, true);
        }

        private void Model_ObjectsAdded(object sender, ObjectModelEventArgs e)
        {
            Options.UpdateResultFeature(e.ObjectCollection, false);
        }

        protected override void Exit()
        {
            // Closed first so no form keeps acting on the model after recording ends.
            Utils.CloseGraphicalActionForm();

            // Undo
            var model = Options.CurrentModel;
            if (model != null)
            {
                // Must come before undo is restored and before the handlers are detached, so the
                // rollback still runs with undo active and result tracking attached.
                model.EndRecordChanges(!m_isConfirm);
                // Restore undo active state
                model.ActivateUndo(m_WasUndoActive);

                model.ObjectsAdded -= Model_ObjectsAdded;
                model.ObjectsRemoved -= Model_ObjectsRemoved;
                model.ObjectsUpdated -= Model_ObjectsUpdated;
            }


            base.Exit();
        }

        #region Methods
        /// <summary>
        /// Undo last change
        /// </summary>
        [ActionMethod("Undo", "", AllowedToRunMethodName = "CanUndo")]
        public void Undo()
        {
            var binder = Binder.Current;
            if (binder == null)
            {
                return;
            }

            var currentModel = binder.ActiveModel;
            if (currentModel != null)
            {
                SelectManager.Instance.ClearCurrentSelection();
                currentModel.Undo();
            }
        }

        /// <summary>
        /// Not called in this class.
        /// </summary>
        private bool IsOnEditing()
        {
            var intManager = ApplicationBase.Instance.InteractionManager;
            var interController = intManager.ActiveController;
            if (interController == null)
            {
                return false;
            }
            if (interController.GetType() == typeof(RoadObjectContextMenuInteractionController))
            {
                return false;
            }
            return true;
        }

        public bool CanUndo()
        {
            var binder = Binder.Current;
            if (binder == null)
            {
                return false;
            }

            var currentModel = binder.ActiveModel;
            if (currentModel != null)
            {
                // This lookup string must match this class's full name and the Undo method;
                // renaming either breaks the tooltip update and makes CanUndo always return false.
                var act = (ActionBase)ApplicationBase.Instance.ActionManager.Find("Cyvovo.Beldalio.Core.AFP.Tools.AFPTool:Undo");
                  
                var operationName = currentModel.UndoGetOperationName();
                if (act != null)
                {
                    // The tooltip is replaced only when the operation name changes, to avoid a new
                    // object on every poll.
                    if (!string.Equals(act.SuperToolTip?.Description, operationName))
                    {
                        act.SuperToolTip = new SuperToolTip(Properties.Resources.UndoTooltip, operationName);
                    }
                    return currentModel.UndoHasRecordedChanges();
                }
                
            }
            return false;           
        }

        public new AFPToolOptions Options
        {
            get
            {
                return (AFPToolOptions)base.Options;
            }
        }

        /// <summary>
        /// Verb of the task.
        /// </summary>
        public override TaskPerformerVerb Verb
        {
            get { return TaskPerformerVerb.Create; }
        }

        /// <summary>
        /// AFP tool should always show filters
        /// </summary>
        /// <returns></returns>
        public bool CreatorIsActive()
        {
            return true;
        }

        public System.Collections.Generic.IReadOnlyDictionary<string,LazyLoadAFPFileGraphRuleSet> RuleSets 
        {
            get { return Options.RuleSets; }
        }

        /// <summary>
        /// Create a new rule set from file and notify observer
        /// </summary>
        /// <param name="file"></param>
        /// <param name="cat"></param>
        /// <returns></returns>
        public LazyLoadAFPFileGraphRuleSet AddNewRuleSet(string file, LazyLoadAFPFileGraphRuleSet.FileCategory cat = LazyLoadAFPFileGraphRuleSet.FileCategory.Custom)
        {
            return Options.AddNewRuleSet(file, cat);
        }

        #endregion // Methods

        protected override TaskSerializerBase CreateTaskSerializer()
        {
            return new AFPTaskSerializer();
        }

        protected override void InitializeOptions(TaskSerializerBase taskSerializer)
        {
            var model = Helper.EnsureCurrentModel();
            var opt = (AFPToolOptions)Options;
            var ts = (AFPTaskSerializer)taskSerializer;
            
            // Override if applicable
            InitializeOptions(taskSerializer, opt, model, applySelection: false, resultQuery: Helper.CurrentTaskResultQuery);

            // Apply some tweaks for gui only (for instancess, input is a sepecialized tool for GUI and its result query is special filters for "Use model")
            // So we use serializer to initialize
            SelectObjectsUtils.ApplyQueryToFeatureQueryToolOptions(ts.InputSelection, m_inputData.Options, model, Helper.CurrentTaskDefinition);            
        }

        protected override bool CanConfirm()
        {
            // Disallow confirm if a graphic rule view is running
            if(Utils.IsGraphRuleViewOpened())
            {                
                return false;
            }
            return base.CanConfirm();
        }

        /// <summary>
        /// Run AFP tool as a batch
        /// </summary>
        /// <param name="opt"></param>
        /// <param name="taskSerializer"></param>
        /// <param name="taskDefinition"></param>
        public static void RunAsBatch(AFPToolOptions opt, TaskSerializerBase taskSerializer, QuadriTaskDefinition taskDefinition)
        {
            var model = taskDefinition.Model;

            // In batch the selection is applied from the task and the result query comes from the
            // last execution, which may be null.
            InitializeOptions(taskSerializer, opt, model, applySelection: true, resultQuery: taskDefinition.LastExecution?.ResultQuery);

            if (opt.CurrentModel == null)
            {
                return;
            }

            // Run
            AFPGraphRuleView.Run(opt.SelectedRules, opt.CurrentModel, opt.Settings, opt.StartDate);
        }



        public static void InitializeOptions(TaskSerializerBase taskSerializer, AFPToolOptions opt, QuadriModel model, bool applySelection, QuadriFeatureQuery resultQuery)
        {
            // A task starts from fresh options (no rules of an earlier task, the rule sets listed
            // again), and all rule sets, the model's project sets too, are loaded before the
            // stored file path is resolved against them.
            opt.Reset();
            opt.CurrentModel = model;
            opt.LoadAllRuleSet();

            // Try restore my property
            var ts = (AFPTaskSerializer)taskSerializer;
            {
                // Settings are applied between BeginUpdate and EndUpdate so listeners see a single
                // change.
                opt.BeginUpdate();
                // Type and skip historic data
                opt.SelType = ts.SelType;
                opt.SkipHistoricData = ts.SkipHistoricData;

                // Selection (possibly overrided by commandline)     
                if (applySelection)
                {
                    opt.Selection = ts.InputSelection;
                }
                // Rule ser path (highest priority)
                var fileRoot = ts.GetRuleSetFullPath(model);
                // A stored rule-set file takes priority; embedded rules are used only when no file
                // path was saved.
                if (fileRoot != null)
                {
                    opt.SetRuleSet(fileRoot);
                }
                // Rules by contents
                else if (!string.IsNullOrEmpty(ts.EmbededRules))
                {
                    opt.LoadRule(ts.EmbededRules);
                }
                // Selected rules
                opt.SelectedRuleIds = ts.SelectedRuleIds;

                opt.LoadResultQuery(resultQuery);

                opt.EndUpdate();
            }

        }

        protected override void Confirm()
        {
            var opt = Options;
            var model = opt.CurrentModel;
            var taskExecution = Helper.EnsureTaskExecution(true);

            // Process return value (should be empty in normal case)
            var query = new QuadriFeatureQuery(model.ModelId);
            query.SelectAll = false; 
            if (!opt.IsResultEmpty)
            {
                query.SetFeatureInstances(opt.ResultFeatures);
            }
            taskExecution.ResultQuery = query;

            // Store properties            
            var taskSerializer = (AFPTaskSerializer)Helper.TaskSerializer;

            taskSerializer.VersionDate = new QuadriDateTime(opt.StartDate);
            taskSerializer.InputSelection = m_inputData.Options.SelectionQuery;
            taskSerializer.SelType = opt.SelType;
            taskSerializer.SkipHistoricData = opt.SkipHistoricData;

            // A file-based rule set is stored by path and any other rule set by its serialized
            // content. A stale path is cleared when embedded rules are stored, as on load the path wins.
            if (opt.RuleSet is AFPFileGraphRuleSet fileRs)
            {
                taskSerializer.SetRuleSetFullPath(fileRs.FullPath, model);
            }
            else
            {
                taskSerializer.SetRuleSetFullPath(null, model);
                taskSerializer.EmbededRules = opt.SaveRule();
            }
            taskSerializer.SelectedRuleIds = opt.SelectedRuleIds;

            // confirm               
            m_isConfirm = true;
        }

        #region Definitions

        /// <summary>
        /// The TAG of the task.
        /// </summary>
        public String TAG
        {
            get { return "AFPTool"; }
        }
        #endregion // Definitions
    }
}
