// Stand-in for the host's interaction tools (Cyvovo.Core): a tool that works through an
// interaction controller (the object that takes the mouse and keyboard input in the views while
// the tool is active).
namespace Cyvovo.Core.Tools
{
    public abstract class InteractionControllerBase
    {
    }

    public abstract class InteractionTool : Tool
    {
        protected InteractionTool(bool isSubTool, ToolOptions options)
            : base(isSubTool, options)
        {
        }

        /// <summary>The controller the tool works through; null while it has none.</summary>
        public InteractionControllerBase InteractionController { get; protected set; }
    }
}
