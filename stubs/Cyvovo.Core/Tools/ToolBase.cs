// Stand-in for the host's tools (Cyvovo.Core): a tool has options and is entered and exited by the
// tool manager (its interaction controller ends with it); a sub-tool works inside a comprehensive
// tool.
namespace Cyvovo.Core.Tools
{
    public abstract partial class ToolBase
    {
        protected ToolBase(bool isSubTool, ToolOptions options)
        {
            IsSubTool = isSubTool;
            Options = options;
            if (options != null)
                options.Changed += Options_Changed;
        }

        public bool IsSubTool { get; private set; }

        public ToolOptions Options { get; protected set; }

        public virtual string ToolID
        {
            get { return GetType().FullName; }
        }

        public virtual bool CanActivate(ToolActivationArgs args)
        {
            return true;
        }

        protected virtual void Enter()
        {
        }

        protected virtual void Exit()
        {
        }

        internal void DoEnter()
        {
            Enter();
        }

        /// <summary>The tool's interaction controller ends with it.</summary>
        internal void DoExit()
        {
            Exit();
            DeactivateInteractionController();
        }
    }

    public abstract class Tool : ToolBase
    {
        protected Tool(bool isSubTool, ToolOptions options)
            : base(isSubTool, options)
        {
        }
    }
}
