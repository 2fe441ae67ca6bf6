// Stand-in for the host application's progress manager and context help (Cyvovo.Core): a window
// with context help names its help topic.
using Cyvovo.Core.UI.Progress;

namespace Cyvovo.Core.Application
{
    public interface IContextHelp
    {
        string ContextHelpID { get; }
    }

    public partial class ApplicationBase
    {
        public ProgressManager ProgressManager { get; } = new ProgressManager();
    }
}
