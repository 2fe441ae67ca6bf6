// Stand-in for the host's ribbon tool manager (Cyvovo.Core): binds a ribbon option control to the
// tool action it serves (the control then takes that tool's kind of options) and registers it
// with the tool manager; the control hears when its options are set and its tool activated.
using System;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.Tools;

namespace Cyvovo.Core.UI
{
    public class RibbonToolManager
    {
        public void RegisterRibbonToolOptionsControl(RibbonToolOptionsControl control, ToolAction toolAction)
        {
            control.DoInitToolAction(toolAction);
            ApplicationBase.Instance.ToolManager.Register(control);
            ApplicationBase.Instance.ToolManager.ActiveToolChanged += (s, e) =>
            {
                if (toolAction != null && ApplicationBase.Instance.ToolManager.ActiveMainTool == toolAction.Tool)
                    control.OnToolActivated();
            };
        }
    }

    public partial class UserInterface
    {
        public RibbonToolManager RibbonToolManager { get; } = new RibbonToolManager();
    }

    public abstract partial class RibbonToolOptionsControl
    {
        /// <summary>
        /// The tool action the control was registered for.
        /// </summary>
        public ToolAction ToolAction { get; private set; }

        internal void DoInitToolAction(ToolAction toolAction)
        {
            InitToolAction(toolAction);
        }

        protected virtual void InitToolAction(ToolAction toolAction)
        {
            ToolAction = toolAction;
        }

        public virtual void OnToolActivated()
        {
        }

        /// <summary>
        /// Called with the new options (not null) whenever they are set.
        /// </summary>
        protected virtual void OnOptionsSet(ToolOptions options)
        {
        }
    }
}
