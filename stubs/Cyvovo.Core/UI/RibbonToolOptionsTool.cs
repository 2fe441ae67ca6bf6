// Stand-in for the host's ribbon control of a tool's options (Cyvovo.Core): the tool whose options
// the control shows.
using Cyvovo.Core.Tools;

namespace Cyvovo.Core.UI
{
    public abstract partial class RibbonToolOptionsControl
    {
        /// <summary>The tool of the action the control was registered for; null before that.</summary>
        public ToolBase Tool
        {
            get { return ToolAction == null ? null : ToolAction.Tool; }
        }
    }
}
