using System;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.UI.OSG;

namespace Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers
{
    /// <summary>
    ///  Opens a "2D Presentation" (to be used for 2D Plans)
    /// </summary>
    class PlanPresentationOpener : PresentationOpenerBase
    {
        /// <summary>
        /// The serializer passed to the base decides which saved task settings this opener reads
        /// and writes.
        /// </summary>
        public PlanPresentationOpener()
            : base(new PlanPresentationTaskSerializer())
        {
        }

        protected override Cyvovo.Core.UI.UiWindowDefinition GetWindowDefinition()
        {
            // When the presentation is saved to a TBC file, the exact name of the window type is stored with it.
            // This makes is possible at a later stage to automatically open the correct presentation.
            // The definition of Window2D has to be available so the file can be loaded.
            // Otherwise we cannot find the class, and therefore cannot load the tbc file successfully.
            string windowDefName = typeof(Window2D).ToString();
            Cyvovo.Core.Application.ApplicationBase app = Cyvovo.Core.Application.ApplicationBase.Instance;
            // The lookup is by full type name string, so renaming or moving Window2D changes the
            // key that saved presentations are matched against.
            Cyvovo.Core.UI.UiWindowDefinition definition = app.UI.WindowManager.FindWindowDefinitionByType(windowDefName);
            if (definition == null)
            {
                // Throwing here stops the open entirely rather than creating a window of the wrong
                // type.
                throw new InvalidOperationException("Window definition for Plan not found (" + windowDefName + ")");
            }

            return definition;
        }
    }
}
