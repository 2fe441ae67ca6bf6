// Stand-in for the host's node factory (Cyvovo.Core): a plain tree model. Given node builders and
// child builders it builds the node of an object, the children of a node when it is expanded,
// and adds or removes the child nodes of an object wherever that object's nodes are, keeping
// children in the order their parent asks for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Cyvovo.Core.UI.VisualNodes
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(NodeBase node)
        {
            Node = node;
        }

        public NodeBase Node { get; private set; }
    }

    public class NodeFactory
    {
        private readonly List<NodeBuilderBase> m_Builders = new List<NodeBuilderBase>();
        private readonly List<NodeChildBuilderBase> m_ChildBuilders = new List<NodeChildBuilderBase>();
        private readonly List<NodeBase> m_Roots = new List<NodeBase>();
        // The nodes in the tree.
        private readonly List<NodeBase> m_Nodes = new List<NodeBase>();
        // The parents each child builder follows the events of.
        private readonly List<KeyValuePair<NodeChildBuilderBase, object>> m_FollowedParents = new List<KeyValuePair<NodeChildBuilderBase, object>>();
        private readonly HashSet<Type> m_ImagesRegistered = new HashSet<Type>();

        /// <summary>
        /// Raised for each node added to the tree after its parent's children were built.
        /// </summary>
        public event EventHandler<NodeEventArgs> NodeAdded;

        public event EventHandler<NodeEventArgs> NodeRemoved;

        public IList<NodeBase> Roots
        {
            get { return m_Roots.AsReadOnly(); }
        }

        public void Register(NodeBuilderBase builder)
        {
            m_Builders.Add(builder);
        }

        public void Register(NodeChildBuilderBase builder)
        {
            builder.SetFactory(this);
            m_ChildBuilders.Add(builder);
        }

        /// <summary>
        /// The node of the first builder that takes the object; null when none does.
        /// </summary>
        public NodeBase Build(object obj)
        {
            if (obj == null)
                return null;
            foreach (NodeBuilderBase builder in m_Builders)
            {
                if (!builder.ObjectType.IsInstanceOfType(obj) || !builder.CanBuildObject(obj))
                    continue;
                NodeBase node = builder.Build(obj, this);
                if (node == null)
                    continue;
                if (m_ImagesRegistered.Add(node.GetType()))
                    node.RegisterImages();
                return node;
            }
            return null;
        }

        /// <summary>
        /// Builds the node of the object as a root of the tree; null when it gets no node.
        /// </summary>
        public NodeBase AddRoot(object obj)
        {
            NodeBase node = Build(obj);
            if (node != null)
            {
                m_Roots.Add(node);
                m_Nodes.Add(node);
            }
            return node;
        }

        public bool HasChildren(NodeBase node)
        {
            return node.ChildrenBuilt ? node.Children.Count > 0 : ChildBuildersOf(node.Tag).Any(b => b.HasChildren(node.Tag, this));
        }

        /// <summary>
        /// Builds the node's children the first time and marks it expanded. Each child builder of
        /// the node's object follows that object's events from then on. When no child came (a
        /// cancelled or failed log-on, say), the next Expand builds again.
        /// </summary>
        public void Expand(NodeBase node)
        {
            node.IsExpanded = true;
            if (node.ChildrenBuilt)
                return;
            node.ChildrenBuilt = true;
            try
            {
                foreach (NodeChildBuilderBase builder in ChildBuildersOf(node.Tag))
                {
                    if (!m_FollowedParents.Any(p => p.Key == builder && Equals(p.Value, node.Tag)))
                    {
                        m_FollowedParents.Add(new KeyValuePair<NodeChildBuilderBase, object>(builder, node.Tag));
                        builder.DoRegisterParentEventHandlers(node.Tag);
                    }
                    ICollection<NodeBase> children = builder.BuildAll(node.Tag, this);
                    if (children == null)
                        continue;
                    foreach (NodeBase child in children)
                    {
                        if (child != null && !node.ChildList.Any(c => Equals(c.Tag, child.Tag)))
                            AddChild(node, child);
                    }
                }
            }
            finally
            {
                node.ChildrenBuilt = node.ChildList.Count > 0;
            }
        }

        /// <summary>
        /// Adds a node of the child under each node of the parent whose children are built and do
        /// not hold it yet; returns the nodes added.
        /// </summary>
        public List<NodeBase> BuildAndAddChild(object parent, object child)
        {
            var added = new List<NodeBase>();
            foreach (NodeBase parentNode in NodesOf(parent))
            {
                if (!parentNode.ChildrenBuilt || parentNode.ChildList.Any(c => Equals(c.Tag, child)))
                    continue;
                NodeBase node = Build(child);
                if (node == null)
                    continue;
                AddChild(parentNode, node);
                if (parentNode.AutoExpandOnChildAdded)
                    parentNode.IsExpanded = true;
                added.Add(node);
            }
            return added;
        }

        /// <summary>
        /// Removes the child's nodes, with their branches, from under each node of the parent.
        /// </summary>
        public void TearDownAndRemoveChild(object parent, object child)
        {
            foreach (NodeBase parentNode in NodesOf(parent))
            {
                foreach (NodeBase node in parentNode.ChildList.Where(c => Equals(c.Tag, child)).ToList())
                    Remove(node);
            }
        }

        /// <summary>
        /// Removes the node and its branch from the tree.
        /// </summary>
        public void Remove(NodeBase node)
        {
            if (node.Parent != null)
                node.Parent.ChildList.Remove(node);
            else
                m_Roots.Remove(node);
            TearDown(node);
            NodeRemoved?.Invoke(this, new NodeEventArgs(node));
        }

        /// <summary>
        /// The nodes of the object in the tree, or null when it has none.
        /// </summary>
        public List<NodeBase> FindNodes(object obj)
        {
            List<NodeBase> nodes = NodesOf(obj);
            return nodes.Count == 0 ? null : nodes;
        }

        private List<NodeBase> NodesOf(object obj)
        {
            return m_Nodes.Where(n => Equals(n.Tag, obj)).ToList();
        }

        private IEnumerable<NodeChildBuilderBase> ChildBuildersOf(object parent)
        {
            return m_ChildBuilders.Where(b => b.ParentType.IsInstanceOfType(parent)).ToList();
        }

        private void AddChild(NodeBase parent, NodeBase child)
        {
            child.Parent = parent;
            List<NodeBase> children = parent.ChildList;
            int index = children.Count;
            if (parent.ChildrenSortType != ChildSortType.None)
            {
                while (index > 0 && Compare(parent.ChildrenSortType, children[index - 1].Text, child.Text) > 0)
                    index--;
            }
            children.Insert(index, child);
            m_Nodes.Add(child);
            NodeAdded?.Invoke(this, new NodeEventArgs(child));
        }

        private void TearDown(NodeBase node)
        {
            foreach (NodeBase child in node.ChildList.ToList())
                TearDown(child);
            m_Nodes.Remove(node);
            if (m_Nodes.Any(n => Equals(n.Tag, node.Tag)))
                return;
            foreach (KeyValuePair<NodeChildBuilderBase, object> followed in m_FollowedParents.Where(p => Equals(p.Value, node.Tag)).ToList())
            {
                m_FollowedParents.Remove(followed);
                followed.Key.DoUnregisterParentEventHandlers(followed.Value);
            }
        }

        /// <summary>
        /// AlphaInsensitive ignores case; AlphaNumerical also orders runs of digits by their value
        /// ("Road 9" before "Road 10").
        /// </summary>
        private static int Compare(ChildSortType sortType, string a, string b)
        {
            a = a ?? string.Empty;
            b = b ?? string.Empty;
            if (sortType == ChildSortType.AlphaInsensitive)
                return string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);

            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    int startA = i, startB = j;
                    while (i < a.Length && char.IsDigit(a[i])) i++;
                    while (j < b.Length && char.IsDigit(b[j])) j++;
                    string numberA = a.Substring(startA, i - startA).TrimStart('0');
                    string numberB = b.Substring(startB, j - startB).TrimStart('0');
                    int result = numberA.Length != numberB.Length ? numberA.Length.CompareTo(numberB.Length) : string.CompareOrdinal(numberA, numberB);
                    if (result != 0)
                        return result;
                }
                else
                {
                    int startA = i, startB = j;
                    while (i < a.Length && !char.IsDigit(a[i])) i++;
                    while (j < b.Length && !char.IsDigit(b[j])) j++;
                    int result = string.Compare(a.Substring(startA, i - startA), b.Substring(startB, j - startB), CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
                    if (result != 0)
                        return result;
                }
            }
            return (a.Length - i).CompareTo(b.Length - j);
        }
    }
}
