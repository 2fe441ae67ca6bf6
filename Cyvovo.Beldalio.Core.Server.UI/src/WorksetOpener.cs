using Cyvovo.Core.Application;
using Cyvovo.Core.UI.Utils;
using Cyvovo.Beldalio.Core.Toolkits;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Opens a downloaded workset the way ServerUI.OpenServerWorkset does once the user has chosen
    /// it: into the current binder (a default binder is made when there is none), as the active
    /// model.
    /// </summary>
    internal static class WorksetOpener
    {
        /// <summary>
        /// Null when there is no binder and none could be made, or the file did not open.
        /// </summary>
        internal static QuadriModel Open(string fileName)
        {
            var fileHandling = new FileHandlingPolicies(ServiceManager.Instance);
            if (!BinderActions.HasCurrentBinder && !BinderActions.NewDefaultBinder())
            {
                return null;
            }

            QuadriModel model;
            using (new WaitCursor())
            {
                model = fileHandling.OpenQuadriModelFileAndAddToBinder(fileName);
                if (model != null)
                {
                    Beldalio.CurrentBinder.ActiveModel = model;
                }
            }
            return model;
        }
    }
}
