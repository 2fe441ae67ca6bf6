using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.Coordinates;
using Cyvovo.Core.Math.Geometry;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.SubTools;
using Cyvovo.Beldalio.Core.PresentationTools.SubTools.CameraSetSubTools;
using Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers;
using Cyvovo.Beldalio.Core.Tools.ToolCommands;
using Cyvovo.Core.Tools.Utilities;
using Cyvovo.Beldalio.Core.Tools.Utilities;
using Cyvovo.Core.UI;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.UI;
using Cyvovo.Beldalio.Core.UI.OSG;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public static class SavePresentation
    {
        [ActionMethod("Create Viewpoint", "Create a viewpoint from a Plan/VR presentation task", "CanSavePresentationAsViewpoint")]
        public static void AsViewpoint(object target)
        {
            QuadriTaskDefinition qt = target as QuadriTaskDefinition;
            if (qt == null && SelectManager.Instance.CurrentSelection.Count == 1)
                qt = SelectManager.Instance.CurrentSelection.FirstObjectItem as QuadriTaskDefinition;
            if(qt == null)                          // If there is no task, return.
                return;

            //First make sure the 2D/3D presentation is open
            OpenGraphicPresenationWindow(qt);

            //Execute the action after the open window event
            ActionBase act = ApplicationBase.Instance.ActionManager.Find(typeof (ViewpointPresentationTool).FullName);
            if (act != null)
                act.Execute();
        }

        public static void OpenGraphicPresenationWindow(QuadriTaskDefinition taskDefinition)
        {
            VRPresentationOpener locVR = new VRPresentationOpener();
            PlanPresentationOpener locPlan = new PlanPresentationOpener();

            // Then perform the task to set the target to this task.
            if (locVR.CanPerformTask(taskDefinition))
            {
                locVR.PerformTask(taskDefinition);
                return;
            }

            if (locPlan.CanPerformTask(taskDefinition))
            {
                locPlan.PerformTask(taskDefinition);
            }
        }

        public static bool CanSavePresentationAsViewpoint(object target)
        {
            QuadriTaskDefinition qt = target as QuadriTaskDefinition;

            if(qt == null)
            { 
                if(SelectManager.Instance.CurrentSelection.Count == 1)
                    qt = SelectManager.Instance.CurrentSelection.FirstObjectItem as QuadriTaskDefinition;
                if (qt == null)
                    return false;
            }

            if (qt.TaskTypeTag == "3D_PRESENTATION")
                return true;
            if (qt.TaskTypeTag == "PLAN_PRESENTATION")
                return true;
            return false;
        }
    }
}
