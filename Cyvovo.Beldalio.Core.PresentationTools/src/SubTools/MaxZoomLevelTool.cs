using Cyvovo.Core.Tools;

namespace Cyvovo.Beldalio.Core.PresentationTools.SubTools
{
    /// <summary>
    /// Sub-tool of the plan presentation tool holding the maximum zoom-in distance of the plan
    /// window; its ribbon control is the MaxZoomLevelControl.
    /// </summary>
    public class MaxZoomLevelTool : Tool
    {
        public MaxZoomLevelTool()
            : base(true, new MaxZoomLevelToolOptions())
        {
            // Starts from the plan window's default, as a new plan presentation does.
            Options.Reset();
        }

        public override string ToolID
        {
            get
            {
                return "MaxZoomLevelTool";
            }
        }

        public MaxZoomLevelToolOptions Options
        {
            get { return (MaxZoomLevelToolOptions)base.Options; }
        }
    }
}
