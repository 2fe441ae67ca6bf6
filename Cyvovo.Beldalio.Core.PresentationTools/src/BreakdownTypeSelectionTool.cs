/*
 * Sub-tool with its own BreakdownStructureToolOptions, exposed typed through Options.
 * BreakdownStructureTool reads the breakdown type from it, loads serializer values into it and
 * listens to its Changed event.
 */
namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class BreakdownTypeSelectionTool : Cyvovo.Core.Tools.Tool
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
                return "BreakdownTypeSelectionTool";
            }
        }

        public BreakdownTypeSelectionTool()
            : base(true, new BreakdownStructureToolOptions())
        { }
    }
}
