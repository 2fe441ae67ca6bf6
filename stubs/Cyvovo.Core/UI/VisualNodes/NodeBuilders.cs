// Stand-in for the host's node builders (Cyvovo.Core): a node builder makes the node of an object
// of its type; a child builder makes the child nodes of a parent object of its type and may
// follow the parent's events to add and remove children through its factory.
using System;
using System.Collections.Generic;

namespace Cyvovo.Core.UI.VisualNodes
{
    public abstract class NodeBuilderBase
    {
        public abstract Type ObjectType { get; }

        public virtual bool CanBuildObject(object obj)
        {
            return ObjectType.IsInstanceOfType(obj);
        }

        /// <summary>
        /// Null when the object gets no node.
        /// </summary>
        public abstract NodeBase Build(object obj, NodeFactory factory);
    }

    public abstract class NodeChildBuilderBase
    {
        public abstract Type ParentType { get; }

        /// <summary>
        /// The factory the builder is registered with.
        /// </summary>
        protected NodeFactory Factory { get; private set; }

        public abstract ICollection<NodeBase> BuildAll(object parent, NodeFactory factory);

        public virtual bool HasChildren(object parent, NodeFactory factory)
        {
            return true;
        }

        /// <summary>
        /// Called when the parent's children are first built.
        /// </summary>
        protected virtual void RegisterParentEventHandlers(object parent)
        {
        }

        /// <summary>
        /// Called when the parent's last node is removed.
        /// </summary>
        protected virtual void UnregisterParentEventHandlers(object parent)
        {
        }

        internal void SetFactory(NodeFactory factory)
        {
            Factory = factory;
        }

        internal void DoRegisterParentEventHandlers(object parent)
        {
            RegisterParentEventHandlers(parent);
        }

        internal void DoUnregisterParentEventHandlers(object parent)
        {
            UnregisterParentEventHandlers(parent);
        }
    }
}
