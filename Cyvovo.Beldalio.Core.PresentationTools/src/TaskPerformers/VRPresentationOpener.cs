using System;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.UI.OSG;

namespace Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers
{
    /// <summary>
    ///  Opens a "3D Presentation" (VR) in a 3D window
    /// </summary>
    class VRPresentationOpener : PresentationOpenerBase
    {
        /// <summary>
        /// The serializer passed to the base decides which saved task settings this opener reads
        /// and writes.
        /// </summary>
        public VRPresentationOpener()
            : base(new VRPresentationTaskSerializer())
        {
        }

        /// <summary>
        /// Looks up the 3D window definition; throws when the host has not registered it.
        /// </summary>
        protected override Cyvovo.Core.UI.UiWindowDefinition GetWindowDefinition()
        {
            string windowDefName = typeof(Window3D).ToString();
            Cyvovo.Core.Application.ApplicationBase app = Cyvovo.Core.Application.ApplicationBase.Instance;
            Cyvovo.Core.UI.UiWindowDefinition definition = app.UI.WindowManager.FindWindowDefinitionByType(windowDefName);
            if (definition == null)
            {
                throw new InvalidOperationException("Window definition for VR not found (" + windowDefName + ")");
            }

            return definition;
        }

        /// <summary>
        /// Shows the sky and horizon as the task keeps them; the VR tool resets the window to this
        /// stored value when it is left without confirming.
        /// </summary>
        protected override void InitiateWindow(Cyvovo.Core.UI.GraphicalWindow window, PresentationTaskSerializerBase serializer, QuadriTaskDefinition presentationTask, QuadriModel model)
        {
            base.InitiateWindow(window, serializer, presentationTask, model);

            var window3D = window as Window3D;
            var vrSerializer = serializer as VRPresentationTaskSerializer;
            if (window3D != null && vrSerializer != null)
            {
                window3D.SkyAndHorizonEnabled = vrSerializer.SkyAndHorizon;
            }
        }
    }
}
