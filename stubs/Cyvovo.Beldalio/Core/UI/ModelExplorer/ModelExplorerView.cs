// Stand-in for the model engine's explorer view (Cyvovo.Beldalio.Core.UI): the active model's task
// tree and its features by feature type, shown in the main window. Clicking an item makes it the
// host's selection, ticking or unticking one grows or shrinks the selection (the ticks show it),
// and double-clicking a task opens it through its task performer.
using System;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.UI;

namespace Cyvovo.Beldalio.Core.UI.ModelExplorer
{
    public class ModelExplorerView : UiViewBase
    {
        private readonly TreeView m_Tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, HideSelection = false };
        private bool m_Showing;

        public ModelExplorerView()
        {
            Controls.Add(m_Tree);
            m_Tree.NodeMouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Left && e.X >= e.Node.Bounds.Left)
                    Choose(e.Node, ItemCombinationMethod.Replace);
            };
            m_Tree.AfterCheck += (s, e) =>
            {
                if (!m_Showing)
                    Choose(e.Node, e.Node.Checked ? ItemCombinationMethod.Add : ItemCombinationMethod.Remove);
            };
            m_Tree.NodeMouseDoubleClick += (s, e) => Open(e.Node.Tag as QuadriTaskDefinition);
            EventHandler modelChanged = (s, e) => OnUiThread(ShowModel);
            ApplicationBase.DataManager.ActiveModelChanged += modelChanged;
            ApplicationBase.DataManager.ObjectsAdded += (s, e) => modelChanged(s, e);
            ApplicationBase.DataManager.ObjectsRemoved += (s, e) => modelChanged(s, e);
            ApplicationBase.DataManager.ObjectsUpdated += (s, e) => modelChanged(s, e);
            // A confirmed tool may have added a task.
            ApplicationBase.Instance.ToolManager.ActiveToolChanged += modelChanged;
            SelectManager.Instance.SelectionChanged += (s, e) => OnUiThread(ShowSelection);
        }

        public override string Caption
        {
            get { return "Model"; }
        }

        private void ShowModel()
        {
            var model = ApplicationBase.DataManager.ActiveModel as QuadriModel;
            m_Tree.BeginUpdate();
            m_Tree.Nodes.Clear();
            if (model != null)
            {
                AddTasks(m_Tree.Nodes.Add("Tasks"), model.TaskRoot);
                foreach (QuadriFeatureTypeItem type in model.FeatureTypeList)
                {
                    TreeNode typeNode = m_Tree.Nodes.Add(type.Name);
                    foreach (QuadriFeatureItem feature in model.FeatureList.Where(f => f.FeatureTypeId == type.FeatureTypeId))
                        typeNode.Nodes.Add(new TreeNode(feature.ToString()) { Tag = feature });
                }
            }
            m_Tree.ExpandAll();
            m_Tree.EndUpdate();
            ShowSelection();
        }

        private static void AddTasks(TreeNode parent, ITaskFolder folder)
        {
            foreach (ITaskType task in folder.SubTaskTypes)
            {
                TreeNode node = parent.Nodes.Add(task.Name);
                node.Tag = task;
                if (task is ITaskFolder subFolder)
                    AddTasks(node, subFolder);
            }
        }

        /// <summary>Ticks the items of the host's selection.</summary>
        private void ShowSelection()
        {
            m_Showing = true;
            foreach (TreeNode node in AllNodes(m_Tree.Nodes))
                node.Checked = SelectManager.Instance.CurrentSelection.AllObjectItems.Contains(node.Tag as IObjectBase);
            m_Showing = false;
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(AllNodes(n.Nodes)));
        }

        private void Choose(TreeNode node, ItemCombinationMethod method)
        {
            var item = node.Tag as IObjectBase;
            if (item != null)
                SelectManager.Instance.ItemChosen(new SelectedItemBase(item), method);
            ShowSelection();
        }

        /// <summary>Performs the task as its performer does (opens a presentation, runs an AFP task); an error goes to the user log.</summary>
        private static void Open(QuadriTaskDefinition task)
        {
            if (task == null)
                return;
            try
            {
                ITaskPerformer performer = Beldalio.TaskPerformerRegistry.FindTaskPerformer(task);
                if (performer == null)
                    ApplicationBase.GetUserLogger(typeof(ModelExplorerView)).Warn("No task performer opens " + task.Name + ".");
                else
                    performer.PerformTask(task);
            }
            catch (Exception e)
            {
                ApplicationBase.GetUserLogger(typeof(ModelExplorerView)).Error(task.Name + ": " + e.Message, e);
            }
        }
    }
}
