/*
 * Sub-tool that creates its own BreakdownStructureToolOptions and exposes it typed through
 * Options. BreakdownStructureTool gives it the current model on Enter, reads its selected task on
 * Confirm and refreshes its UI on type changes.
 */
using Cyvovo.Core.Tools;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class BreakdownTaskSelectionTool : Tool
    {
        public BreakdownStructureToolOptions Options
        {
            get
            {
                return (BreakdownStructureToolOptions)base.Options;
            }
        }

        public override string ToolID
        {
            get
            {
                return "BreakdownTaskSelectionTool";
            }
        }

        public BreakdownTaskSelectionTool()
            : base(true, new BreakdownStructureToolOptions())
        { }
    }
}
