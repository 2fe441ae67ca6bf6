/*
 * Opens a heat map presentation in a window built from the 3D window definition. That definition
 * is looked up by its type-name string and must be registered, otherwise an
 * InvalidOperationException is thrown. After the base class prepares the new window,
 * InitiateWindow activates an EditVolumeInteractionController through the application's
 * InteractionManager.
 */
using System;
using System.Windows.Forms;
using Cyvovo.Core.Interaction;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Core.Application;
using log4net;
using Cyvovo.Beldalio.Core.PresentationTools.Properties;

namespace Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers
{
    /// <summary>
    /// Opens a heat map presentation in a 3D window.
    /// </summary>
    public class HeatMapPresentationOpener : PresentationOpenerBase
    {
        public HeatMapPresentationOpener()
            : base(new HeatMapPresentationTaskSerializer())
        {
        }

        /// <summary>
        /// Returns the window definition.
        /// </summary>
        /// <returns></returns>
        protected override Cyvovo.Core.UI.UiWindowDefinition GetWindowDefinition()
        {
            Cyvovo.Core.Application.ApplicationBase app = Cyvovo.Core.Application.ApplicationBase.Instance;
            // The type is named by a string rather than typeof, so this lookup depends on exactly
            // that full name being registered.
            Cyvovo.Core.UI.UiWindowDefinition definition = app.UI.WindowManager.FindWindowDefinitionByType("Cyvovo.Beldalio.Core.UI.OSG.Window3D");
            if (definition == null)
            {
                throw new InvalidOperationException(string.Format("Window definition for 3D not found ({0})", "Cyvovo.Beldalio.Core.UI.OSG.Window3D"));
            }

            return definition;
        }

        /// <summary>
        /// Prepare the newly created window
        /// </summary>
        /// <param name="window"></param>
        /// <param name="serializer"></param>
        /// <param name="presentationTask"></param>
        /// <param name="model"></param>
        protected override void InitiateWindow(Cyvovo.Core.UI.GraphicalWindow window, PresentationTaskSerializerBase serializer, QuadriTaskDefinition presentationTask, QuadriModel model)
        {
            base.InitiateWindow(window, serializer, presentationTask, model);
            // The controller is created with a null argument and activated on every InitiateWindow
            // call, after base setup has run.
            var interactionController = new InteractionControllers.EditVolumeInteractionController(null);
            ApplicationBase.Instance.InteractionManager.Activate((InteractionController)interactionController);
        }
    }
}
