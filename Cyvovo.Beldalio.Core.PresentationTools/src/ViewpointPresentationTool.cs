/*
 * Records a viewpoint of an open plan or 3D presentation window into a viewpoint presentation
 * task. The constructor registers a ViewpointPresentationOpener with the task performer registry;
 * in edit mode, Enter uses it to open the target task when no graphical window is active. Confirm
 * stores the ID of the task shown in the active window, together with that window's sight XML, in
 * the serializer. CanConfirm allows this only when the active window shows a PLAN_PRESENTATION or
 * 3D_PRESENTATION task.
 */
using log4net;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Core.Tools;
using Cyvovo.Core.Selection;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.Properties;
using Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class ViewpointPresentationTool : TaskPerformerComprehensiveTool
    {
        private ViewpointPresentationOpener m_PresentationOpener;
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static IUserLog m_UserLog;

        /// <summary>
        /// Created on first use and cached in m_UserLog.
        /// </summary>
        private static IUserLog UserLog => m_UserLog ?? (m_UserLog = ApplicationBase.GetUserLogger(MethodInfo.GetCurrentMethod().DeclaringType));

        public ViewpointPresentationTool()
        {
            m_PresentationOpener = new ViewpointPresentationOpener();
            Beldalio.TaskPerformerRegistry.Register(m_PresentationOpener);
        }

        protected override void InitializeOptions(TaskSerializerBase taskSerializer)
        {
            // The serializer must be a ViewpointPresentationTaskSerializer; the stored view task
            // ID and sight XML are read from it.
            var xmlTaskSerializer = (ViewpointPresentationTaskSerializer)taskSerializer;
            var viewTaskId = xmlTaskSerializer.ViewTaskID;
            var xmldata = xmlTaskSerializer.SightXmlData;
        }

        protected override void SetupSubTools(IList<ToolBase> subTools)
        {
        }

        protected override void Enter()
        {
            base.Enter();

            GraphicalWindow activewindow = ApplicationBase.Instance.UI.WindowManager.FindActiveWindow() as GraphicalWindow;

            if (ToolMode.Edit == this.CurrentActivationArgs.ToolMode && null == activewindow)
            {
                var quadriTaskDefinition = this.CurrentActivationArgs.Target as QuadriTaskDefinition;

                m_PresentationOpener.PerformTask(quadriTaskDefinition);

                // The active window is looked up again after PerformTask, so the check below runs
                // against the newly opened window if it became active.
                activewindow = ApplicationBase.Instance.UI.WindowManager.FindActiveWindow() as GraphicalWindow;
            }

            if (null != activewindow)
            {
                TaskIdentifier taskId = activewindow.Tag as TaskIdentifier;
                // An active graphical window without a TaskIdentifier tag is reported to the user
                // but does not stop the tool.
                if (null == taskId)
                {
                    UserLog.ErrorFormat(Resources.ActiveWindowHasMissingTask);
                }
            }
        }

        protected override void Confirm()
        {
            base.Confirm();

            // Save the Viewpoint ID and Data for the selected viewpoint window.
            var taskSerializer = (ViewpointPresentationTaskSerializer)Helper.TaskSerializer;
            // The task execution is ensured before the serializer fields are written.
            Helper.EnsureTaskExecution(true);

            QuadriTaskDefinition selectedTaskDefinition = GetTaskDefinitionFromActiveWindow();
            taskSerializer.ViewTaskID = selectedTaskDefinition.TaskTypeID; // Find the Task ID of the presentation in the active window.

            // Obtain the Sight-XML data of the viewpointPresentation-window.
            var xmlBuilder = PresentationOpenerBase.GetSightXml(ApplicationBase.Instance.UI.WindowManager.FindActiveWindow() as GraphicalWindow);
            taskSerializer.SightXmlData = xmlBuilder.ToString();
        }

        public override TaskPerformerVerb Verb
        {
            get
            {
                return TaskPerformerVerb.Present;
            }
        }

        /// <summary>
        /// Maps the active graphical window to its task through its TaskIdentifier tag and the
        /// current binder's Presentations. Returns null when no graphical window is active or the
        /// window has no identifier.
        /// </summary>
        static QuadriTaskDefinition GetTaskDefinitionFromActiveWindow()
        {
            GraphicalWindow window = ApplicationBase.Instance.UI.WindowManager.FindActiveWindow() as GraphicalWindow;
            if (window is null)
                return null;

            TaskIdentifier tagId = window.Tag as TaskIdentifier;
            if (null == tagId)
                return null;

            return Beldalio.CurrentBinder.Presentations.FindTask(tagId);
        }

        protected override TaskSerializerBase CreateTaskSerializer()
        {
            return new ViewpointPresentationTaskSerializer();
        }

        /// <summary>
        /// Confirmation also requires the active window's task to be a plan or 3D presentation, so
        /// a viewpoint cannot be taken from other windows.
        /// </summary>
        protected override bool CanConfirm()
        {
            return base.CanConfirm()
                && (GetTaskDefinitionFromActiveWindow() is QuadriTaskDefinition td)
                && (td.TaskTypeTag == "PLAN_PRESENTATION" || td.TaskTypeTag == "3D_PRESENTATION");
        }

        /// <summary>
        /// Any active graphical window is enough. Otherwise, activation needs edit mode and a
        /// selection of exactly one VIEWPOINT_PRESENTATION task.
        /// </summary>
        public override bool CanActivate(ToolActivationArgs args)
        {
            if (!base.CanActivate(args))
                return false;

            if (ApplicationBase.Instance.UI.WindowManager.FindActiveWindow() is GraphicalWindow window)
                return true;

            if (args.ToolMode == ToolMode.Edit && Cyvovo.Core.Selection.SelectManager.Instance.CurrentSelection.Count == 1)
            {
                if (Cyvovo.Core.Selection.SelectManager.Instance.CurrentSelection.FirstObjectItem is QuadriTaskDefinition td
                    && td.TaskTypeTag == "VIEWPOINT_PRESENTATION")
                    return true;
            }

            return false;
        }
    }
}
