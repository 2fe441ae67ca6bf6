// Stand-in for the host's actions (Cyvovo.Core): a command with an id, a caption and a description
// that runs on a target (the selected object(s) or the active model); MethodAction runs a static
// [ActionMethod] method, DelegateAction a given delegate.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Cyvovo.Core.Actions
{
    public abstract partial class ActionBase
    {
        protected ActionBase(string id, string text, string description, string category)
        {
            Id = id;
            Text = text;
            Description = description;
            Category = category;
        }

        public string Id { get; private set; }

        public string Text { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// The ribbon tab the action's button goes to.
        /// </summary>
        public string Category { get; private set; }

        public abstract void Execute(object target);

        public virtual bool CanExecute(object target)
        {
            return true;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// An [ActionMethod] method; its id is "Namespace.Class:Method". A method (or enabling method)
    /// with one parameter gets the target, one without parameters is called without it.
    /// </summary>
    public class MethodAction : ActionBase
    {
        private readonly MethodInfo m_Method;
        private readonly MethodInfo m_CanExecuteMethod;

        public MethodAction(MethodInfo method, ActionMethodAttribute attribute, MethodInfo canExecuteMethod)
            : base(method.DeclaringType.FullName + ":" + method.Name, attribute.Name ?? method.Name, attribute.Description, method.DeclaringType.Name)
        {
            m_Method = method;
            m_CanExecuteMethod = canExecuteMethod;
        }

        public MethodInfo Method
        {
            get { return m_Method; }
        }

        public override void Execute(object target)
        {
            Invoke(m_Method, target);
        }

        public override bool CanExecute(object target)
        {
            return m_CanExecuteMethod == null || (bool)Invoke(m_CanExecuteMethod, target);
        }

        private static object Invoke(MethodInfo method, object target)
        {
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { target };
            try
            {
                return method.Invoke(null, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public class DelegateAction : ActionBase
    {
        private readonly Action<object> m_Execute;
        private readonly Func<object, bool> m_CanExecute;

        public DelegateAction(string id, string text, string category, Action<object> execute, Func<object, bool> canExecute = null)
            : base(id, text, string.Empty, category)
        {
            m_Execute = execute;
            m_CanExecute = canExecute;
        }

        public override void Execute(object target)
        {
            m_Execute(target);
        }

        public override bool CanExecute(object target)
        {
            return m_CanExecute == null || m_CanExecute(target);
        }
    }
}
