// Stand-in for the host's tool activation arguments (Cyvovo.Core): what the tool is started on.
namespace Cyvovo.Core.Tools
{
    public partial class ToolActivationArgs
    {
        public ToolActivationArgs(object target)
        {
            Target = target;
        }

        public object Target { get; private set; }
    }
}
