/*
 * Shows a model's task tree as a check-box TreeView. Fill starts from a TaskFolderNode at the
 * model's task root and asks the node factory to expand each node that has children. It mirrors
 * every child as a TreeNode tagged with its QuadriTaskType and checks it when that type's id is in
 * the given set. Checking or unchecking a node later pushes the same state through its whole
 * branch, and a flag stops the checks that this causes from starting the walk again.
 * CheckedTaskTypes reads the tree back and returns each checked task type once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.UI.VisualNodes;

namespace Cyvovo.Beldalio.Core.Server.UI.SelectTasksToShareDialog
{
    /// <summary>
    /// The branches of a model's task tree that have changes to share, built by the task node
    /// builders, with a check box per task. Checking a folder checks its branch.
    /// </summary>
    internal class ChangedTasksTree : TreeView
    {
        /// <summary>
        /// The four builders registered in the constructor decide which children a node has.
        /// AddChildren relies on the factory's HasChildren and Expand.
        /// </summary>
        private readonly NodeFactory m_Factory = new NodeFactory();
        /// <summary>
        /// True while OnAfterCheck is pushing a state down a branch, so the AfterCheck events
        /// raised by those changes return at once instead of walking the branch again.
        /// </summary>
        private bool m_Checking;

        public ChangedTasksTree()
        {
            CheckBoxes = true;
            HideSelection = false;
            m_Factory.Register(new TaskDefinitionBuilder());
            m_Factory.Register(new TaskFolderBuilder());
            m_Factory.Register(new TaskFoldersTaskDefinitionBuilder());
            m_Factory.Register(new TaskFoldersTaskFolderBuilder());
        }

        /// <summary>
        /// Shows the changed branches below the model's task root, with the given task type ids
        /// checked.
        /// </summary>
        public void Fill(QuadriModel model, ICollection<int> checkedTaskTypeIds)
        {
            // Redrawing is suspended while the nodes are rebuilt. The finally block resumes it
            // even if building throws.
            BeginUpdate();
            try
            {
                // Clearing first makes a repeated Fill replace the tree rather than add to it. A
                // null model leaves the tree empty.
                Nodes.Clear();
                if (model != null)
                {
                    // The root folder itself gets no TreeNode; its children become the top-level
                    // nodes.
                    AddChildren(Nodes, new TaskFolderNode(model.TaskRoot), checkedTaskTypeIds);
                }
                ExpandAll();
            }
            finally
            {
                EndUpdate();
            }
        }

        private void AddChildren(TreeNodeCollection target, NodeBase parent, ICollection<int> checkedTaskTypeIds)
        {
            // Recursion stops at nodes the factory reports as childless, so Expand is only called
            // on nodes that have children.
            if (!m_Factory.HasChildren(parent))
            {
                return;
            }

            m_Factory.Expand(parent);
            foreach (NodeBase node in parent.Children)
            {
                // A node whose tag is not a QuadriTaskType gets a null Tag. It never starts
                // checked, and Collect skips it.
                QuadriTaskType taskType = node.Tag as QuadriTaskType;
                var treeNode = new TreeNode(node.Text) { Tag = taskType, ToolTipText = node.ToolTip };
                // A null id set means nothing starts checked; SelectTasksToShareDialog passes null
                // when the options say to share everything.
                treeNode.Checked = taskType != null && checkedTaskTypeIds != null && checkedTaskTypeIds.Contains(taskType.TaskTypeID);
                target.Add(treeNode);
                AddChildren(treeNode.Nodes, node, checkedTaskTypeIds);
            }
        }

        /// <summary>
        /// The checked task types, each once.
        /// </summary>
        public List<QuadriTaskType> CheckedTaskTypes()
        {
            var result = new List<QuadriTaskType>();
            Collect(Nodes, result);
            // Distinct drops repeats, so a task type tagged on more than one node is returned
            // once.
            return result.Distinct().ToList();
        }

        private static void Collect(TreeNodeCollection nodes, List<QuadriTaskType> result)
        {
            foreach (TreeNode node in nodes)
            {
                QuadriTaskType taskType = node.Tag as QuadriTaskType;
                if (node.Checked && taskType != null)
                {
                    result.Add(taskType);
                }
                // The walk goes on below unchecked nodes, so a checked task under an unchecked
                // folder is still collected.
                Collect(node.Nodes, result);
            }
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            // Events raised by SetBranch's own changes end here, after the base class has already
            // raised AfterCheck for them.
            if (m_Checking)
            {
                return;
            }

            m_Checking = true;
            try
            {
                // Each assignment in SetBranch raises AfterCheck again. m_Checking makes those
                // calls return early, and SetBranch's own recursion reaches the grandchildren
                // instead.
                SetBranch(e.Node.Nodes, e.Node.Checked);
            }
            finally
            {
                m_Checking = false;
            }
        }

        private static void SetBranch(TreeNodeCollection nodes, bool check)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = check;
                SetBranch(node.Nodes, check);
            }
        }
    }
}
