/*
 * Gives sub-tools of the share workflow a CurrentModel property that reads and writes the model
 * kept in their options. This only works when those options are a ShareToolOptions.
 */
using Cyvovo.Core.Tools;

namespace Cyvovo.Beldalio.Core.Server.UI.Tools
{
    public abstract class ShareSubToolBase : Tool
    {
        protected ShareSubToolBase(bool isSubTool, ToolOptions options)
            : base(isSubTool, options)
        {
        }

        public QuadriModel CurrentModel
        {
            get
            {
                QuadriModel model = null;
                // When the options are some other type, the getter returns null and the setter
                // does nothing, so no error is raised.
                ShareToolOptions shareOptions = this.Options as ShareToolOptions;
                if (shareOptions != null)
                {
                    model = shareOptions.CurrentModel;
                }
                return model;
            }
            set
            {
                ShareToolOptions shareOptions = this.Options as ShareToolOptions;
                if (shareOptions != null)
                {
                    shareOptions.CurrentModel = value;
                }
            }
        }
    }
}
