/*
 * Drives creation of a breakdown-structure task through two sub-tools, one for the breakdown type
 * and one for the task, each with its own options object. SetupSubTools builds them and ties the
 * type options' Changed event to a UI refresh of the task options, and Enter gives the task
 * options the current model. CanConfirm needs a type and, for the Task type, a nonzero task.
 * Confirm then writes the type and task ID into the task serializer and asks the opener registered
 * in the constructor to open the presentation.
 */
using Cyvovo.Core.IO;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers;
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;
using Cyvovo.Core.Tools;
using Cyvovo.Core.Application;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class BreakdownStructureTool : TaskPerformerComprehensiveTool
    {
        private static IUserLog m_UserLog;
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static IUserLog UserLog
        {
            get
            {
                // Filled on the first read of UserLog and kept in a static field, so every
                // instance of the tool shares one user logger.
                return m_UserLog ?? (m_UserLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType));
            }
        }



        private BreakdownStructurePresentationOpener m_PresentationOpener;
        

        public BreakdownStructureTool()
            : base()
        {
            // Each new tool builds its own opener and registers it in the global
            // TaskPerformerRegistry, and Confirm later calls PerformTask on this same instance.
            m_PresentationOpener = new BreakdownStructurePresentationOpener();
            Cyvovo.Beldalio.Beldalio.TaskPerformerRegistry.Register(m_PresentationOpener);

        }

        protected override void InitializeOptions( TaskSerializerBase taskSerializer )
        {
            // The cast expects the serializer made by CreateTaskSerializer, and any other type
            // throws InvalidCastException. m_BreakdownTypeSelectionTool is assigned only in
            // SetupSubTools, so that must have run first. Both values go into the type-selection
            // tool's options between BeginUpdate and EndUpdate, with EndUpdate in finally.
            BreakdownStructureTaskSerializer serializer = (BreakdownStructureTaskSerializer) taskSerializer;
            BreakdownStructureToolOptions opt = m_BreakdownTypeSelectionTool.Options;
            opt.BeginUpdate();
            try
            {
                opt.BreakdownType = serializer.BreakdownType;
                opt.SelectedTask = serializer.SelectedTaskID;
            }
            finally
            {
                opt.EndUpdate();
            }
        }

        protected BreakdownTypeSelectionTool m_BreakdownTypeSelectionTool;

        protected BreakdownTaskSelectionTool m_BreakdownTaskSelectionTool;



        protected override void SetupSubTools(IList<ToolBase> subTools)
        {
            m_BreakdownTypeSelectionTool = new BreakdownTypeSelectionTool();
            m_BreakdownTaskSelectionTool = new BreakdownTaskSelectionTool();

            subTools.Add(m_BreakdownTypeSelectionTool);
            subTools.Add(m_BreakdownTaskSelectionTool);
            
            // Every change to the type options calls UpdateUI on the task-selection options, so
            // the task UI is refreshed after each type change.
            m_BreakdownTypeSelectionTool.Options.Changed += BreakdownTypeSelectionTool_Options_Changed;
        }

        protected override void Enter()
        {
            base.Enter();

            QuadriModel model = Helper.EnsureCurrentModel();

            m_BreakdownTaskSelectionTool.Options.CurrentModel = model;
        }

        protected override void Exit()
        {
            base.Exit();
        }

        protected override void Confirm()
        {
            base.Confirm();
            BreakdownStructureTaskSerializer bse = (BreakdownStructureTaskSerializer) Helper.TaskSerializer;
            BreakdownStructureTaskSerializer.BreakdownTypes type = m_BreakdownTypeSelectionTool.Options.BreakdownType;

            Helper.EnsureTaskExecution(true);//Ensures that the task's id is set. 

            // The serializer is filled only after EnsureTaskExecution. With no binder or no active
            // model the method returns right after this, leaving the task stored but opening no
            // window.
            bse.BreakdownType = type;
            bse.SelectedTaskID = m_BreakdownTaskSelectionTool.Options.SelectedTask;
            
            if ( Cyvovo.Beldalio.Beldalio.CurrentBinder == null ) return;
            QuadriModel model = Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel;

            if ( model == null ) return;
            m_PresentationOpener.PerformTask(Helper.CurrentTaskDefinition); //opens the new window. 
        }

        public override TaskPerformerVerb Verb
        {
            get { return TaskPerformerVerb.Create; }
        }



        protected override TaskSerializerBase CreateTaskSerializer()
        {
            return new BreakdownStructureTaskSerializer();
        }

        protected override bool CanConfirm()
        {
            // Example: type Task with SelectedTask 0 gives false, and type Task with SelectedTask
            // 7 gives true. Any type other than NotSet and Task passes without a task.
            if ( !base.CanConfirm() ) return false;
            BreakdownStructureTaskSerializer.BreakdownTypes type = m_BreakdownTypeSelectionTool.Options.BreakdownType;

            if ( type == BreakdownStructureTaskSerializer.BreakdownTypes.NotSet ) return false;

            if ( type == BreakdownStructureTaskSerializer.BreakdownTypes.Task )
            {
                if ( m_BreakdownTaskSelectionTool.Options.SelectedTask == 0 ) return false;
            }
            return true;
        }

        public override bool CanActivate(ToolActivationArgs args)
        {
            if ( !base.CanActivate(args) ) return false;

            return true;
        }

        protected virtual void BreakdownTypeSelectionTool_Options_Changed( object sender, EventArgs e )
        {
            m_BreakdownTaskSelectionTool.Options.UpdateUI();
        }
    }
}
