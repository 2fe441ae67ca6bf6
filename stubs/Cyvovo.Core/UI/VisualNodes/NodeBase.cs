// Stand-in for the host's visual node (Cyvovo.Core): a node of an explorer tree for one object
// (its tag), with text, tooltip, image key, colour and how its children are sorted; the node
// factory builds the nodes and their children.
using System.Collections.Generic;
using System.Drawing;

namespace Cyvovo.Core.UI.VisualNodes
{
    public enum RenderHint
    {
        None,
        NodeBlock
    }

    public enum ChildSortType
    {
        None,
        AlphaNumerical,
        AlphaInsensitive
    }

    public abstract class NodeBase
    {
        private static readonly Dictionary<string, Image> m_Images = new Dictionary<string, Image>();
        private readonly List<NodeBase> m_Children = new List<NodeBase>();
        private string m_Text;

        protected NodeBase(object tag)
        {
            Tag = tag;
            BranchForeColor = SystemColors.WindowText;
        }

        public object Tag { get; private set; }

        public NodeBase Parent { get; internal set; }

        public IList<NodeBase> Children
        {
            get { return m_Children.AsReadOnly(); }
        }

        /// <summary>
        /// Set once the factory has built the children.
        /// </summary>
        public bool ChildrenBuilt { get; internal set; }

        public bool IsExpanded { get; set; }

        public virtual string Text
        {
            get { return m_Text ?? (Tag == null ? string.Empty : Tag.ToString()); }
            set { m_Text = value; }
        }

        public virtual string ToolTip
        {
            get { return string.Empty; }
        }

        public virtual RenderHint RenderHint
        {
            get { return RenderHint.None; }
        }

        public virtual string ImageKey
        {
            get { return string.Empty; }
        }

        public virtual ChildSortType ChildrenSortType
        {
            get { return ChildSortType.None; }
        }

        public virtual bool AutoExpandOnChildAdded
        {
            get { return false; }
        }

        /// <summary>
        /// Text colour of the node and of the children that do not override it.
        /// </summary>
        public Color BranchForeColor { get; set; }

        public bool OverrideParentForeColor { get; set; }

        /// <summary>
        /// BranchForeColor of the nearest node, from this one up, that does not take its parent's.
        /// </summary>
        public Color ForeColor
        {
            get { return OverrideParentForeColor || Parent == null ? BranchForeColor : Parent.ForeColor; }
        }

        /// <summary>
        /// Registers the images the node's ImageKey names; called once per node type.
        /// </summary>
        public virtual void RegisterImages()
        {
        }

        public static void RegisterImageKey(string key, Image image)
        {
            lock (m_Images)
                m_Images[key] = image;
        }

        public static Image FindImage(string key)
        {
            lock (m_Images)
            {
                Image image;
                return key != null && m_Images.TryGetValue(key, out image) ? image : null;
            }
        }

        public override string ToString()
        {
            return Text;
        }

        internal List<NodeBase> ChildList
        {
            get { return m_Children; }
        }
    }
}
