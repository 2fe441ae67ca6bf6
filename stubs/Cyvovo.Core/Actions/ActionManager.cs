// Stand-in for the host's action manager (Cyvovo.Core): finds the public static [ActionMethod]
// methods of the classes it is given (and the instance ones of the tools it is given), pairs each with the enabling method its attribute names,
// keeps them by id and gives the target an action runs on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyvovo.Core.Selection;

namespace Cyvovo.Core.Actions
{
    public class ActionManager
    {
        private readonly List<ActionBase> m_Actions = new List<ActionBase>();

        public event EventHandler ActionsChanged;

        public IList<ActionBase> Actions
        {
            get { return m_Actions.AsReadOnly(); }
        }

        /// <summary>
        /// Adds one action per public static [ActionMethod] method of the type and returns them. An
        /// enabling method named in the attribute must be a public static bool method of the same
        /// type taking no argument or the target.
        /// </summary>
        public IList<ActionBase> Register(Type type)
        {
            var added = new List<ActionBase>();
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                var attribute = (ActionMethodAttribute)Attribute.GetCustomAttribute(method, typeof(ActionMethodAttribute));
                if (attribute == null || method.GetParameters().Length > 1)
                    continue;

                MethodInfo canExecute = null;
                if (!string.IsNullOrEmpty(attribute.CanExecuteMethod))
                {
                    canExecute = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                        .FirstOrDefault(m => m.Name == attribute.CanExecuteMethod && m.ReturnType == typeof(bool) && m.GetParameters().Length <= 1);
                    if (canExecute == null)
                        throw new ArgumentException(string.Format("{0}.{1}: no enabling method {2}", type.FullName, method.Name, attribute.CanExecuteMethod));
                }

                var action = new MethodAction(method, attribute, canExecute);
                AddAction(action);
                added.Add(action);
            }
            ActionsChanged?.Invoke(this, EventArgs.Empty);
            return added;
        }

        /// <summary>
        /// Adds one action per public instance [ActionMethod] method of the object (a tool), with the
        /// id "TypeFullName:Method"; its enabling method is an instance method of the object. The
        /// methods of a sub-tool (each tool has sub-tools of its own) are shown in its tool's tab,
        /// with the id "ToolTypeFullName:SubToolTypeFullName:Method".
        /// </summary>
        public IList<ActionBase> RegisterMethods(object target, Tools.ComprehensiveTool tool = null)
        {
            var added = new List<ActionBase>();
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = (ActionMethodAttribute)Attribute.GetCustomAttribute(method, typeof(ActionMethodAttribute));
                if (attribute == null || method.GetParameters().Length > 1)
                    continue;
                string id = (tool == null ? "" : tool.GetType().FullName + ":") + target.GetType().FullName + ":" + method.Name;
                var action = new Action(id, target, method, string.IsNullOrEmpty(attribute.CanExecuteMethod) ? null : attribute.CanExecuteMethod, tool == null ? method.DeclaringType.Name : tool.GetType().Name);
                AddAction(action);
                added.Add(action);
            }
            ActionsChanged?.Invoke(this, EventArgs.Empty);
            return added;
        }

        /// <summary>
        /// Adds the action; one with the same id is replaced.
        /// </summary>
        public void Register(ActionBase action)
        {
            Add(action);
        }

        /// <summary>
        /// Adds the action; one with the same id is replaced.
        /// </summary>
        public void Add(ActionBase action)
        {
            AddAction(action);
            ActionsChanged?.Invoke(this, EventArgs.Empty);
        }

        public ActionBase Find(string id)
        {
            return m_Actions.FirstOrDefault(a => a.Id == id);
        }

        /// <summary>
        /// The selected object, a List&lt;object&gt; for a multi-selection, or the active model
        /// when nothing is selected.
        /// </summary>
        public object CurrentTarget
        {
            get
            {
                List<object> selected = SelectManager.Instance.CurrentSelection.AllObjectItems.Cast<object>().ToList();
                if (selected.Count == 1)
                    return selected[0];
                if (selected.Count > 1)
                    return selected;
                return Application.ApplicationBase.DataManager.ActiveModel;
            }
        }

        private void AddAction(ActionBase action)
        {
            m_Actions.RemoveAll(a => a.Id == action.Id);
            m_Actions.Add(action);
        }
    }
}
