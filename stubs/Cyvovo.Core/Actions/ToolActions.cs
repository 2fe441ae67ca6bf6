// Stand-in for the host's tool actions (Cyvovo.Core): an action that runs a method of a tool
// object (enabled while the tool, or the tool it is a sub-tool of, is active, when given, and the
// named enabling method allows it), a tool action that activates a tool (its id is the tool's
// type name), and what every action shows as its tooltip.
using System.Reflection;
using System.Runtime.ExceptionServices;
using Cyvovo.Core.Application;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;

namespace Cyvovo.Core.Actions
{
    public abstract partial class ActionBase
    {
        public SuperToolTip SuperToolTip { get; set; }
    }

    public class Action : ActionBase
    {
        private readonly object m_Target;
        private readonly MethodInfo m_Method;
        private readonly string m_CanExecuteMethod;

        internal Action(string id, object target, MethodInfo method, string canExecuteMethod)
            : this(id, target, method, canExecuteMethod, method.DeclaringType.Name)
        {
        }

        internal Action(string id, object target, MethodInfo method, string canExecuteMethod, string category)
            : base(id, method.Name, string.Empty, category)
        {
            m_Target = target;
            m_Method = method;
            m_CanExecuteMethod = canExecuteMethod;
        }

        /// <summary>
        /// A method of a tool runs only while that tool (or the tool it is a sub-tool of) is active.
        /// </summary>
        public bool Enabled
        {
            get { return CanExecute(null); }
        }

        public override bool CanExecute(object target)
        {
            var tool = m_Target as ToolBase;
            if (tool != null && ApplicationBase.Instance != null)
            {
                ToolManager manager = ApplicationBase.Instance.ToolManager;
                if (manager.ActiveMainTool != tool && manager.ActiveSubTool != tool && manager.ActiveComprehensiveTool?.SubTools.Contains(tool) != true)
                    return false;
            }
            if (m_CanExecuteMethod == null)
                return true;
            return (bool)Invoke(m_Target.GetType().GetMethod(m_CanExecuteMethod), target);
        }

        public override void Execute(object target)
        {
            Invoke(m_Method, target);
        }

        private object Invoke(MethodInfo method, object target)
        {
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { target };
            try
            {
                return method.Invoke(method.IsStatic ? null : m_Target, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public class ToolAction : ActionBase
    {
        public ToolAction(ToolBase tool, string text)
            : base(tool.GetType().FullName, text, string.Empty, tool.GetType().Name)
        {
            Tool = tool;
        }

        /// <summary>A tool action under an id of its own (a sub-tool's, "ParentTool:SubTool").</summary>
        public ToolAction(ToolBase tool, string id, string text)
            : base(id, text, string.Empty, tool.GetType().Name)
        {
            Tool = tool;
        }

        public ToolBase Tool { get; private set; }

        public string FullId
        {
            get { return Id; }
        }

        public override bool CanExecute(object target)
        {
            return Tool.CanActivate(new ToolActivationArgs(target));
        }

        public override void Execute(object target)
        {
            ApplicationBase.Instance.ToolManager.Activate(Tool, new ToolActivationArgs(target));
        }
    }
}
