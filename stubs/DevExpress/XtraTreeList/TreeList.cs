// Stand-in for the DevExpress tree list (DevExpress.XtraTreeList) over the WinForms TreeView: a
// tree of nodes that hold one value per column and show the first visible column's value. Nodes
// are filtered through BeforeFilterNode (a hidden node leaves the view with its branch) and the
// node under the selection is the focused node.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        /// <summary>Checking a node checks its branch; the tree shows no check boxes.</summary>
        public bool AllowRecursiveNodeChecking { get; set; }

        /// <summary>Selecting a node selects its branch; the tree selects one node at a time.</summary>
        public bool AllowRecursiveNodeSelecting { get; set; }

        /// <summary>The inner TreeView creates its rows as they are scrolled into view in any case.</summary>
        public bool AllowTreeVirtualization { get; set; }
    }

    public class TreeListOptionsView
    {
        internal event EventHandler Changed;
        private bool m_ShowRoot = true;

        /// <summary>A tree view draws no lines between cells, so the lines are never shown.</summary>
        public bool ShowHorzLines { get; set; } = true;

        public bool ShowVertLines { get; set; } = true;

        public bool ShowIndentAsRowStyle { get; set; }

        /// <summary>Whether the top-level nodes have expand buttons and lines.</summary>
        public bool ShowRoot
        {
            get { return m_ShowRoot; }
            set { m_ShowRoot = value; Changed?.Invoke(this, EventArgs.Empty); }
        }
    }

    public delegate void GetCustomNodeCheckStateEventHandler(object sender, GetCustomNodeCheckStateEventArgs e);

    /// <summary>
    /// Raised for each node as the tree is filtered. A handler that decides sets Node.Visible and
    /// Handled; a node no handler decides on is shown.
    /// </summary>
    public class GetCustomNodeCheckStateEventArgs : EventArgs
    {
        public GetCustomNodeCheckStateEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }

        public bool Handled { get; set; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
        {
            OldNode = oldNode;
            Node = node;
        }

        public TreeListNode OldNode { get; }

        public TreeListNode Node { get; }
    }

    public class TreeList : TreeView, ISupportInitialize
    {
        private readonly TreeListNodes m_Nodes;
        private TreeListNode m_FocusedNode;

        public TreeList()
        {
            m_Nodes = new TreeListNodes(this, null);
            HideSelection = false;
            OptionsView.Changed += (s, e) => ShowRootLines = OptionsView.ShowRoot;
        }

        public event GetCustomNodeCheckStateEventHandler BeforeFilterNode;

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();

        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();

        /// <summary>The top-level nodes, hidden ones included.</summary>
        public new TreeListNodes Nodes
        {
            get { return m_Nodes; }
        }

        public TreeListNode FocusedNode
        {
            get { return m_FocusedNode; }
            set
            {
                SelectedNode = value != null && IsShown(value) ? value.ViewNode : null;
                SetFocusedNode(SelectedNode?.Tag as TreeListNode);
            }
        }

        /// <summary>
        /// Adds a node under parentNode (at the top with null) that carries tag. nodeData is the
        /// value of the first column, or an array with a value per column. The new node is filtered
        /// through BeforeFilterNode.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag = null)
        {
            TreeListNodes siblings = parentNode == null ? m_Nodes : parentNode.Nodes;
            TreeListNode node = new TreeListNode(this, parentNode) { Tag = tag };
            object[] values = nodeData as object[] ?? new[] { nodeData };
            for (int i = 0; i < values.Length && i < Columns.Count; i++)
            {
                node.SetValue(Columns[i], values[i]);
            }
            if (Columns.Count == 0)
            {
                node.ViewNode.Text = Convert.ToString(values.FirstOrDefault());
            }
            siblings.Add(node);
            Filter(node, false);
            ShowChildren(parentNode);
            return node;
        }

        /// <summary>Removes a node and its branch.</summary>
        public void DeleteNode(TreeListNode node)
        {
            TreeListNodes siblings = node.ParentNode == null ? m_Nodes : node.ParentNode.Nodes;
            siblings.Remove(node);
            if (IsInBranch(m_FocusedNode, node))
            {
                SelectedNode = null;
                SetFocusedNode(null);
            }
            ShowChildren(node.ParentNode);
        }

        public void ClearNodes()
        {
            m_Nodes.Clear();
            base.Nodes.Clear();
            SetFocusedNode(null);
        }

        /// <summary>Raises BeforeFilterNode for every node and shows the nodes left visible.</summary>
        public void FilterNodes()
        {
            BeginUpdate();
            try
            {
                foreach (TreeListNode node in m_Nodes.ToList())
                {
                    Filter(node, true);
                }
                ShowChildren(null);
                if (m_FocusedNode != null && !IsShown(m_FocusedNode))
                {
                    SetFocusedNode(null);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        private void Filter(TreeListNode node, bool branch)
        {
            GetCustomNodeCheckStateEventArgs e = new GetCustomNodeCheckStateEventArgs(node);
            BeforeFilterNode?.Invoke(this, e);
            if (!e.Handled)
            {
                node.SetVisible(true);
            }
            if (branch)
            {
                foreach (TreeListNode child in node.Nodes)
                {
                    Filter(child, true);
                }
                ShowChildren(node);
            }
        }

        /// <summary>Puts the visible children of parent (top level with null) into the view.</summary>
        internal void ShowChildren(TreeListNode parent)
        {
            TreeNodeCollection target = parent == null ? base.Nodes : parent.ViewNode.Nodes;
            TreeListNodes children = parent == null ? m_Nodes : parent.Nodes;
            TreeNode[] shown = children.Where(n => n.Visible).Select(n => n.ViewNode).ToArray();
            if (target.Cast<TreeNode>().SequenceEqual(shown))
            {
                return;
            }

            BeginUpdate();
            try
            {
                target.Clear();
                target.AddRange(shown);
                foreach (TreeListNode child in children.Where(n => n.Visible))
                {
                    child.ApplyExpanded();
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        internal string DisplayColumnText(TreeListNode node)
        {
            TreeListColumn column = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).FirstOrDefault() ?? Columns.FirstOrDefault();
            return column == null ? string.Empty : node.GetDisplayText(column);
        }

        private static bool IsInBranch(TreeListNode node, TreeListNode branch)
        {
            for (; node != null; node = node.ParentNode)
            {
                if (node == branch)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsShown(TreeListNode node)
        {
            for (; node != null; node = node.ParentNode)
            {
                if (!node.Visible)
                {
                    return false;
                }
            }
            return true;
        }

        private void SetFocusedNode(TreeListNode node)
        {
            if (node == m_FocusedNode)
            {
                return;
            }
            TreeListNode old = m_FocusedNode;
            m_FocusedNode = node;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            SetFocusedNode(e.Node?.Tag as TreeListNode);
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            (e.Node.Tag as TreeListNode)?.SetExpanded(true);
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            (e.Node.Tag as TreeListNode)?.SetExpanded(false);
        }

        public void BeginInit()
        {
            BeginUpdate();
        }

        public void EndInit()
        {
            EndUpdate();
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly Dictionary<TreeListColumn, object> m_Values = new Dictionary<TreeListColumn, object>();
        private bool m_Visible = true;
        private bool m_Expanded;

        internal TreeListNode(TreeList treeList, TreeListNode parentNode)
        {
            TreeList = treeList;
            ParentNode = parentNode;
            Nodes = new TreeListNodes(treeList, this);
            ViewNode = new TreeNode { Tag = this };
        }

        public TreeList TreeList { get; }

        public TreeListNode ParentNode { get; }

        public TreeListNodes Nodes { get; }

        /// <summary>The caller's object for this node.</summary>
        public object Tag { get; set; }

        /// <summary>The node shown for this one in the inner TreeView; its Tag is this node.</summary>
        internal TreeNode ViewNode { get; }

        /// <summary>False takes the node and its branch out of the view.</summary>
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (SetVisible(value))
                {
                    TreeList.ShowChildren(ParentNode);
                }
            }
        }

        public bool Expanded
        {
            get { return m_Expanded; }
            set
            {
                m_Expanded = value;
                ApplyExpanded();
            }
        }

        /// <summary>The image of StateImageList the node shows, -1 for none.</summary>
        public int StateImageIndex
        {
            get { return ViewNode.StateImageIndex; }
            set { ViewNode.StateImageIndex = value; }
        }

        public object GetValue(TreeListColumn column)
        {
            return m_Values.TryGetValue(column, out object value) ? value : null;
        }

        public void SetValue(TreeListColumn column, object value)
        {
            m_Values[column] = value;
            ViewNode.Text = TreeList.DisplayColumnText(this);
        }

        public string GetDisplayText(TreeListColumn column)
        {
            return Convert.ToString(GetValue(column)) ?? string.Empty;
        }

        internal bool SetVisible(bool visible)
        {
            bool changed = m_Visible != visible;
            m_Visible = visible;
            return changed;
        }

        internal void SetExpanded(bool expanded)
        {
            m_Expanded = expanded;
        }

        internal void ApplyExpanded()
        {
            if (ViewNode.TreeView == null || ViewNode.IsExpanded == m_Expanded)
            {
                return;
            }
            if (m_Expanded)
            {
                ViewNode.Expand();
            }
            else
            {
                ViewNode.Collapse(true);
            }
        }
    }

    /// <summary>The children of a node (or the top-level nodes), hidden ones included.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> m_Nodes = new List<TreeListNode>();

        internal TreeListNodes(TreeList treeList, TreeListNode parentNode)
        {
            TreeList = treeList;
            ParentNode = parentNode;
        }

        public TreeList TreeList { get; }

        public TreeListNode ParentNode { get; }

        public int Count
        {
            get { return m_Nodes.Count; }
        }

        public TreeListNode this[int index]
        {
            get { return m_Nodes[index]; }
        }

        internal void Add(TreeListNode node)
        {
            m_Nodes.Add(node);
        }

        internal void Remove(TreeListNode node)
        {
            m_Nodes.Remove(node);
        }

        internal void Clear()
        {
            m_Nodes.Clear();
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return m_Nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : Component
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public string FieldName { get; set; }

        public bool Visible { get; set; }

        public int VisibleIndex { get; set; } = -1;
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> m_Columns = new List<TreeListColumn>();

        public int Count
        {
            get { return m_Columns.Count; }
        }

        public TreeListColumn this[int index]
        {
            get { return m_Columns[index]; }
        }

        public void AddRange(TreeListColumn[] columns)
        {
            m_Columns.AddRange(columns);
        }

        public IEnumerator<TreeListColumn> GetEnumerator()
        {
            return m_Columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
