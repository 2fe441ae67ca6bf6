/*
 * Drives the host's main window through its WinForms controls: the model tree, a query tool's
 * options control, the property editor grid and the Save button. Results are checked on
 * ActionManager.CurrentTarget, the open windows, the saved file and undo. Open clears the shared
 * selection and then opens a model with one road, one sign and one plan task. Click and the
 * protected handlers are invoked by reflection in place of real mouse input. The two All helpers
 * walk nested controls and tree nodes depth first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools;
using Cyvovo.Beldalio.Core.Tools;
using Cyvovo.Beldalio.Core.UI.ModelExplorer;
using Cyvovo.Beldalio.Core.UI.OSG;
using Cyvovo.Beldalio.Core.UI.PropertyEditor;
using Cyvovo.Core.Application;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>
    /// The host's model panel, feature-query control, property editor and File > Save, in the main
    /// window as the start builds it.
    /// </summary>
    [Collection("Server")]
    public class HostSelectionTests
    {
        /// <summary>
        /// Road 100 has Width 5.5 and Sign 200 has no attributes. The plan task starts with an
        /// empty source selection.
        /// </summary>
        private const string ModelXml = @"<Model name='Roads'>
  <FeatureType id='1' name='Road'><AttributeType id='10' name='Width' valueType='Double'/></FeatureType>
  <FeatureType id='2' name='Sign'/>
  <Feature id='100' type='1'><Value attribute='10'>5.5</Value><Point x='0' y='0'/><Point x='10' y='0'/></Feature>
  <Feature id='200' type='2'><Point x='5' y='5'/></Feature>
  <Task name='Plan' taskType='-1' tag='PLAN_PRESENTATION'><Property tag='SourceSelection'>&lt;Selection modelId='0'/&gt;</Property></Task>
</Model>";

        private static QuadriModel Open()
        {
            // The selection manager is one shared instance, so checks left over from an earlier
            // test would otherwise remain.
            SelectManager.Instance.ClearCurrentSelection();
            return PresentationToolsTests.Open(ModelXml);
        }

        /// <summary>
        /// Each control is listed before its children, and the search goes to any depth.
        /// </summary>
        private static IEnumerable<T> All<T>(Control parent) where T : Control =>
            parent.Controls.Cast<Control>().SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(All<T>(c)));

        private static TreeNode Node(string text)
        {
            // Single throws unless the window holds exactly one tree and exactly one node with
            // this text.
            TreeView tree = All<TreeView>(Start.Application.MainForm).Single();
            return All(tree.Nodes).Single(n => n.Text == text);
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        /// <summary>A click (or double-click) on the node's text.</summary>
        private static void Click(TreeNode node, string handler = "OnNodeMouseClick") =>
            typeof(TreeView).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(node.TreeView, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, node.Bounds.Left + 1, node.Bounds.Top + 1) });

        /// <summary>
        /// Raises the control's Click as a real press would, without needing the form on screen.
        /// </summary>
        private static void Click(Control button) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });

        [Fact]
        public void ThePanelChoosesFeaturesAndTasksAndOpensATask()
        {
            QuadriModel model = Open();
            // Clicking selects Road 100 and checking Sign 200 adds it, so the target becomes a
            // list holding both in that order.
            Click(Node("Road 100"));
            Node("Sign 200").Checked = true;
            Assert.Equal(new[] { "Road 100", "Sign 200" }, ((List<object>)Start.Application.ActionManager.CurrentTarget).Select(o => o.ToString()));

            // Clicking a task makes the task the target and clears the feature checks.
            Click(Node("Plan"));
            QuadriTaskDefinition plan = model.TaskRoot.SubTaskTypes.OfType<QuadriTaskDefinition>().Single();
            Assert.Same(plan, Start.Application.ActionManager.CurrentTarget);
            Assert.False(Node("Road 100").Checked);
            // With a task as the target, saving the presentation as a viewpoint becomes possible.
            Assert.True(Start.Application.ActionManager.Find(typeof(SavePresentation).FullName + ":AsViewpoint").CanExecute(null));

            // A double-click opens a 2D window whose Tag is the task's identifier.
            Click(Node("Plan"), "OnNodeMouseDoubleClick");
            Assert.Equal(plan.GetIdentifier(), (TaskIdentifier)Start.Application.UI.WindowManager.Windows.OfType<Window2D>().Single().Tag);
        }

        [Fact]
        public void TheQueryControlTakesTheChosenFeatures()
        {
            QuadriModel model = Open();
            Start.Application.ActionManager.Find(typeof(PlanPresentationTool).FullName).Execute(model);
            var tool = (PlanPresentationTool)Start.Application.ToolManager.ActiveMainTool;
            var query = tool.SubTools.OfType<FeatureQueryTool>().First();
            // The query sub-tool is activated inside the plan presentation tool that was just
            // started.
            Assert.True(Start.Application.ToolManager.Activate(query, new ToolActivationArgs(model)));
            // The options control shown for the tool is found by sharing its Options object.
            var control = All<FeatureQueryRibbonToolOptionsControl>(Start.Application.MainForm).Single(c => c.Options == query.Options);
            Click(Node("Road 100"));
            Node("Sign 200").Checked = true;
            // Ticking "Selection" makes the query take the features chosen in the tree. Confirm
            // then finishes the tool and adds a task.
            Click(All<CheckBox>(control).Single(b => b.Text == "Selection"));
            Assert.True(Start.Application.ToolManager.Confirm());

            var serializer = new PlanPresentationTaskSerializer();
            // The new task is the last one, after the existing Plan.
            serializer.InitializeNormal(model.TaskRoot.SubTaskTypes.OfType<QuadriTaskDefinition>().Last());
            Assert.Equal(new[] { 100, 200 }, serializer.SourceSelection.FeatureQuery.GetFeatureInstances());
        }

        [Fact]
        public void ThePropertyEditorChangesAValueAsAnUndoStepTheDataManagerHearsOfAndSaveWritesIt()
        {
            QuadriModel model = Open();
            var editor = (PropertyEditorView)Start.Application.UI.WindowManager.FindViewByType(typeof(PropertyEditorView));
            var updated = new List<object>();
            // Collects every object the data manager reports as updated. The handler is removed in
            // finally, so later tests do not feed this list.
            EventHandler<Cyvovo.Core.Model.ObjectModelEventArgs> heard = (s, e) => updated.AddRange(e.ObjectCollection.Cast<object>());
            ApplicationBase.DataManager.ObjectsUpdated += heard;
            try
            {
                Click(Node("Road 100"));
                DataGridView grid = All<DataGridView>(editor).Single();
                // Cell 1 holds the attribute's name and cell 2 its value.
                Assert.Equal("Width 5.5", string.Join(" ", grid.Rows[0].Cells[1].Value, grid.Rows[0].Cells[2].Value));
                // Writing the cell changes the road's attribute directly, with no separate confirm
                // step.
                grid.Rows[0].Cells[2].Value = "7.25";
                QuadriFeatureItem road = model.Project.GetCompleteFeatureSet().GetItemFromID(100);
                Assert.Equal("7.25", road.Attributes.GetAttribute(10).Text);
                // Exactly one ObjectsUpdated report arrives, and it holds only the road.
                Assert.Equal(new object[] { road }, updated);

                Click(All<Button>(Start.Application.MainForm).Single(b => b.Text == "Save"));
                // Save writes the changed value to the model's own file.
                Assert.Contains("<Value attribute=\"10\">7.25</Value>", File.ReadAllText(model.FileName));
                // One Undo brings back 5.5, so the edit was a single undo step.
                model.Undo();
                Assert.Equal("5.5", model.Project.GetCompleteFeatureSet().GetItemFromID(100).Attributes.GetAttribute(10).Text);
            }
            finally
            {
                ApplicationBase.DataManager.ObjectsUpdated -= heard;
            }
        }
    }
}
