// Stand-in for the host's action attribute (Cyvovo.Core): marks a public static method as an action
// with its caption, its description and, optionally, the name of the static method in the same
// class that tells whether the action is enabled.
using System;

namespace Cyvovo.Core.Actions
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class ActionMethodAttribute : Attribute
    {
        public ActionMethodAttribute()
            : this(null, string.Empty, null)
        {
        }

        public ActionMethodAttribute(string name)
            : this(name, string.Empty, null)
        {
        }

        public ActionMethodAttribute(string name, string description)
            : this(name, description, null)
        {
        }

        public ActionMethodAttribute(string name, string description, string canExecuteMethod)
        {
            Name = name;
            Description = description;
            CanExecuteMethod = canExecuteMethod;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Name of a public static bool method taking no argument or the target; null when the
        /// action is always enabled.
        /// </summary>
        public string CanExecuteMethod { get; private set; }

        /// <summary>
        /// The same method name as CanExecuteMethod, set by name in the attribute.
        /// </summary>
        public string AllowedToRunMethodName
        {
            get { return CanExecuteMethod; }
            set { CanExecuteMethod = value; }
        }
    }
}
