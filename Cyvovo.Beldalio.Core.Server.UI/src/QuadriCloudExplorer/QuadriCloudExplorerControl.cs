using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using Cyvovo.Core.UI.VisualNodes;

namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
    /// <summary>
    /// The server connections as a tree: connection, its models (after log-on), their projects.
    /// The node builders of this folder make the nodes; a node's children are built when the node
    /// is selected, which logs on to the connection or model. The schema filter shows only the
    /// models of the chosen schemas.
    /// </summary>
    public partial class QuadriCloudExplorerControl : UserControl
    {
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected TreeList m_TreeList;
        protected Panel m_pnlTaskTree;
        protected DevExpress.XtraEditors.GroupControl groupControl1;
        protected DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;

        private const string AllSchemas = "(All schemas)";

        private readonly NodeFactory m_Factory = new NodeFactory();
        private readonly HashSet<TreeListNode> m_ChildrenBuilt = new HashSet<TreeListNode>();
        private readonly HashSet<string> m_SchemaFilter = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public QuadriCloudExplorerControl()
        {
            // The filter row sits above the tree (placed by InitializeComponent) and the status
            // group below it.
            m_pnlTaskTree = new Panel { Dock = DockStyle.Fill, Padding = new Padding(0, 56, 0, 0) };
            groupControl1 = new DevExpress.XtraEditors.GroupControl { Dock = DockStyle.Bottom };
            treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn { Caption = "Name", FieldName = "Name", Visible = true, VisibleIndex = 0 };
            m_TreeList = new TreeList();
            m_pnlTaskTree.Controls.Add(m_TreeList);
            Controls.Add(m_pnlTaskTree);
            Size = new System.Drawing.Size(538, 729);

            InitializeComponent();

            m_TreeList.Dock = DockStyle.Fill;
            m_TreeList.BringToFront();
            m_statusLabel.Dock = DockStyle.Fill;
            // The filter label grows with the schemas it names, over the combo box beside it: it
            // takes the row above the combo box instead.
            m_schemaFilterLabel.Top = 8;
            m_schemaCombo.SetBounds(m_schemaFilterLabel.Left, 0, m_schemaAddButton.Left - 6 - m_schemaFilterLabel.Left, 0, BoundsSpecified.X | BoundsSpecified.Width);
            m_TreeList.FocusedNodeChanged += TreeListFocusedNodeChanged;

            m_Factory.Register(new QuadriCloudEntityBuilder());
            m_Factory.Register(new QuadriCloudModelBuilder());
            m_Factory.Register(new QuadriCloudModelInfoBuilder());
            m_Factory.Register(new QuadriCloudProjectBuilder());
            m_Factory.Register(new QuadriCloudProjectInfoBuilder());
            m_Factory.Register(new QuadriCloudEntityModelBuilder());
            m_Factory.Register(new QuadriCloudModelProjectBuilder());
            m_Factory.NodeAdded += FactoryNodeAdded;
            m_Factory.NodeRemoved += FactoryNodeRemoved;

            ServerModelManager.Instance.ServerEntitiesChanged += ServerEntitiesChanged;
            Disposed += (sender, e) => ServerModelManager.Instance.ServerEntitiesChanged -= ServerEntitiesChanged;
        }

        /// <summary>
        /// Raised when another node is selected; SelectedObject is then the object it shows.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// The server entity, server model, project or info shown by the selected node.
        /// </summary>
        public object SelectedObject
        {
            get { return NodeOf(m_TreeList.FocusedNode)?.Tag; }
        }

        /// <summary>
        /// Shows a top-level node for each server connection of the manager. The nodes of the
        /// last build leave the factory, so an entity's events reach only the nodes shown.
        /// </summary>
        public void BuildTree()
        {
            foreach (NodeBase root in m_Factory.Roots.ToList())
            {
                m_Factory.Remove(root);
            }
            m_TreeList.ClearNodes();
            m_ChildrenBuilt.Clear();
            foreach (ServerEntity entity in ServerModelManager.Instance.ServerEntities)
            {
                AppendNode(m_Factory.AddRoot(entity), null);
            }
            FillSchemaCombo();
            m_statusLabel.Text = ServerModelManager.Instance.ServerEntities.Count == 0
                ? "No server connections. Add one to see its projects."
                : string.Empty;
        }

        private void ServerEntitiesChanged(object sender, EventArgs e)
        {
            BuildTree();
        }

        private TreeListNode AppendNode(NodeBase node, TreeListNode parent)
        {
            if (node == null)
            {
                return null;
            }
            return m_TreeList.AppendNode(node.Text, parent, node);
        }

        private static NodeBase NodeOf(TreeListNode treeListNode)
        {
            return treeListNode?.Tag as NodeBase;
        }

        private IEnumerable<TreeListNode> AllNodes(IEnumerable<TreeListNode> nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                yield return node;
                foreach (TreeListNode child in AllNodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        private void TreeListFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            TreeListNode focused = e.Node;
            NodeBase node = NodeOf(focused);
            m_statusLabel.Text = node != null ? node.ToolTip : string.Empty;
            if (focused != null && !m_ChildrenBuilt.Contains(focused))
            {
                BuildChildren(focused);
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the children of a node once. For a connection or a model this logs on, so the
        /// wait cursor is shown.
        /// </summary>
        private void BuildChildren(TreeListNode treeListNode)
        {
            NodeBase node = NodeOf(treeListNode);
            if (node == null || !m_Factory.HasChildren(node))
            {
                return;
            }

            m_ChildrenBuilt.Add(treeListNode);
            Cursor = Cursors.WaitCursor;
            try
            {
                m_Factory.Expand(node);
                foreach (NodeBase child in node.Children)
                {
                    if (!HasChildNodeFor(treeListNode, child.Tag))
                    {
                        AppendNode(child, treeListNode);
                    }
                }
                if (treeListNode.Nodes.Count == 0)
                {
                    // Nothing came (a cancelled log-on, say): the next selection tries again.
                    m_ChildrenBuilt.Remove(treeListNode);
                }
                // A connection's models are only known after its log-on.
                FillSchemaCombo();
                treeListNode.Expanded = true;
                m_TreeList.FilterNodes();
                m_statusLabel.Text = node.ToolTip;
            }
            catch (Exception ex)
            {
                m_Log.Error("Could not build the children of " + node.Text, ex);
                m_ChildrenBuilt.Remove(treeListNode);
                m_statusLabel.Text = ex.Message;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private static bool HasChildNodeFor(TreeListNode parent, object tag)
        {
            return parent.Nodes.Any(n => NodeOf(n)?.Tag == tag);
        }

        /// <summary>
        /// A builder added a node for a child (a model after log-on, a project, an info line):
        /// it is shown under each node of the parent whose children are built.
        /// </summary>
        private void FactoryNodeAdded(object sender, NodeEventArgs e)
        {
            foreach (TreeListNode parent in AllNodes(m_TreeList.Nodes).Where(n => NodeOf(n) == e.Node.Parent).ToList())
            {
                if (m_ChildrenBuilt.Contains(parent) && !HasChildNodeFor(parent, e.Node.Tag))
                {
                    AppendNode(e.Node, parent);
                    parent.Expanded = true;
                }
            }
            FillSchemaCombo();
        }

        private void FactoryNodeRemoved(object sender, NodeEventArgs e)
        {
            foreach (TreeListNode child in AllNodes(m_TreeList.Nodes).Where(n => NodeOf(n) == e.Node).ToList())
            {
                foreach (TreeListNode removed in AllNodes(new[] { child }).ToList())
                {
                    m_ChildrenBuilt.Remove(removed);
                }
                m_TreeList.DeleteNode(child);
            }
        }

        /// <summary>
        /// The schemas of the models of the logged-on connections.
        /// </summary>
        private void FillSchemaCombo()
        {
            object selected = m_schemaCombo.SelectedItem;
            List<string> schemas = ServerModelManager.Instance.ServerEntities
                .SelectMany(entity => entity.ServerModels)
                .Select(model => model.SchemaName)
                .Where(schema => !string.IsNullOrEmpty(schema))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(schema => schema, StringComparer.OrdinalIgnoreCase)
                .ToList();

            m_schemaCombo.Properties.Items.Clear();
            m_schemaCombo.Properties.Items.Add(AllSchemas);
            foreach (string schema in schemas)
            {
                m_schemaCombo.Properties.Items.Add(schema);
            }
            m_schemaCombo.SelectedItem = selected != null && m_schemaCombo.Properties.Items.Contains(selected) ? selected : AllSchemas;
        }

        /// <summary>
        /// Adds the chosen schema to the filter; "(All schemas)" clears it.
        /// </summary>
        private void OnAddFilterClicked(object sender, EventArgs e)
        {
            string schema = m_schemaCombo.SelectedItem as string;
            if (string.IsNullOrEmpty(schema))
            {
                return;
            }

            if (schema == AllSchemas)
            {
                m_SchemaFilter.Clear();
            }
            else
            {
                m_SchemaFilter.Add(schema);
            }

            m_schemaFilterLabel.Text = m_SchemaFilter.Count == 0 ? "Schema Filter:" : "Schemas: " + string.Join(", ", m_SchemaFilter.OrderBy(s => s));
            m_TreeList.FilterNodes();
        }

        /// <summary>
        /// With a filter set, a model node is shown only for a schema in the filter; other nodes
        /// are left to the tree.
        /// </summary>
        private void TreeList_BeforeFilterNode(object sender, GetCustomNodeCheckStateEventArgs e)
        {
            ServerModel model = NodeOf(e.Node)?.Tag as ServerModel;
            if (model == null || m_SchemaFilter.Count == 0)
            {
                return;
            }

            e.Node.Visible = m_SchemaFilter.Contains(model.SchemaName);
            e.Handled = true;
        }
    }
}
