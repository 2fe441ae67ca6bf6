/*
 * Tests that drive the presentation tools through the one application that Start builds and keeps.
 * Each test resets that application with Open. It then runs a tool's action on the model, fills in
 * the tool's sub-tool options and confirms through the tool manager. It finds the new task by its
 * type tag, reads it back with the matching serializer and checks the window opened for it. State
 * carries over from test to test through the application, its binder, selection manager, settings
 * and feature toggles, so each test starts from Open and tidies what it changes.
 */
using System;
using System.IO;
using System.Linq;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools;
using Cyvovo.Beldalio.Core.PresentationTools.SubTools;
using Cyvovo.Beldalio.Core.Toolkits;
using Cyvovo.Beldalio.Core.Tools;
using Cyvovo.Beldalio.Core.UI.OSG;
using Cyvovo.Core.Application;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Collections;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>
    /// The presentation tools (004) as the start registers them: each makes a presentation task in
    /// the model and opens it in its window through its opener.
    /// </summary>
    [Collection("Server")]
    public class PresentationToolsTests
    {
        // Roads (type 1, with a centre line) and signs (type 2): the presentations show the roads only.
        private const string ModelXml = @"<Model name='Roads'>
  <FeatureType id='1' name='Road'><SpatialAttributeType id='3084' name='Centre line'/></FeatureType>
  <FeatureType id='2' name='Sign'/>
  <Feature id='100' type='1'><Point x='0' y='0'/><Point x='30' y='40'/><Point x='30' y='100'/></Feature>
  <Feature id='101' type='1'><Point x='0' y='0'/><Point x='10' y='0'/></Feature>
  <Feature id='200' type='2'><Point x='5' y='5'/></Feature>
  <Task name='Survey' taskType='12'><Execution name='Run 1'><Result features='101 200'/></Execution></Task>
</Model>";

        /// <summary>
        /// Opens the model of two roads and one sign that most tests use.
        /// </summary>
        private static QuadriModel Open() => Open(ModelXml);

        /// <summary>The start's application with the model open in a new binder, no tool active and no window open.</summary>
        internal static QuadriModel Open(string modelXml)
        {
            ApplicationBase application = Start.Application;
            // Ends any tool an earlier test left active, so the next action starts its own tool
            // instead of joining that one.
            application.ToolManager.Deactivate();
            // The list is copied first, so closing a window cannot change the collection being
            // iterated.
            foreach (var window in application.UI.WindowManager.Windows.ToList())
                window.Close();
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(modelXml);
            // A new binder with this model active keeps presentations from earlier tests out of
            // the binder's Presentations, which the plan test checks.
            BinderActions.NewDefaultBinder();
            Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel = model;
            return model;
        }

        private static T Tool<T>() where T : ToolBase
        {
            // Single fails the test unless the start registered exactly one tool of this type; the
            // same instance comes back each time an action runs the tool again.
            return Start.Application.ToolManager.Tools.OfType<T>().Single();
        }

        private static T SubTool<T>(ComprehensiveTool tool) where T : ToolBase
        {
            // A tool may hold several sub-tools of one type; the first is the one the tests fill
            // in.
            return tool.SubTools.OfType<T>().First();
        }

        /// <summary>A selection of the roads (feature type 1) of the model.</summary>
        private static QuadriSelection Roads(QuadriModel model)
        {
            var selection = new QuadriSelection(model.ModelId);
            // SelectAll is turned off first, so the selection holds only the included type: roads
            // 100 and 101, not sign 200, which gives the count of 2 the tests expect.
            selection.FeatureQuery.SelectAll = false;
            selection.FeatureQuery.SelectedFeatureTypes.Add(1);
            return selection;
        }

        internal static QuadriFeatureItem Feature(QuadriModel model, int id)
        {
            var selection = new QuadriSelection(model.ModelId);
            // Selects one feature by id; GetItem(0) is then the only item of the query result.
            selection.FeatureQuery.SetFeatureInstances(new[] { id });
            return (QuadriFeatureItem)model.RunQueryInMemory(selection).GetItem(0);
        }

        private static T OpenWindow<T>(QuadriTaskDefinition task) where T : GraphicalWindow
        {
            // Windows are matched to their task through the Tag; Single fails if no window, or
            // more than one, shows the task.
            return Start.Application.UI.WindowManager.Windows.OfType<T>().Single(w => (TaskIdentifier)w.Tag == task.GetIdentifier());
        }

        [Fact]
        public void PlanPresentationSavesQueryDrawingRuleAndZoomAndOpensA2DWindow()
        {
            QuadriModel model = Open();
            // The rule file goes into the user's plan rule folder; FindDrawingRule later finds it
            // by the file name without its extension, "Roads plan".
            string rules = Path.Combine(BeldalioConfiguration.GetUserDrawingRuleFolder(), "2DPlan");
            Directory.CreateDirectory(rules);
            File.WriteAllText(Path.Combine(rules, "Roads plan.xml"), "<DrawingRule><Rule name='Roads' featureType='1'/></DrawingRule>");

            // An action's id is the full name of its tool type; executing it on the model starts
            // the tool.
            Start.Application.ActionManager.Find(typeof(PlanPresentationTool).FullName).Execute(model);
            var tool = Tool<PlanPresentationTool>();
            SubTool<FeatureQueryTool>(tool).Options.SelectionQuery = Roads(model);
            SubTool<DrawingRuleSelectionTool>(tool).Options.DrawingRuleItem = BeldalioConfiguration.FindDrawingRule(DrawingRuleType.Plan, "Roads plan");
            SubTool<MaxZoomLevelTool>(tool).Options.MaxZoom = 5;
            // Confirm returns true only when the tool accepts its options and makes the task.
            Assert.True(Start.Application.ToolManager.Confirm());

            QuadriTaskDefinition task = model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == "PLAN_PRESENTATION");
            var serializer = new PlanPresentationTaskSerializer();
            serializer.InitializeNormal(task);
            Assert.Equal(5, serializer.MaxZoomInDistance);
            Assert.Equal("Roads plan", serializer.DrawingRuleRelativeName);
            // The stored selection still yields the two roads, 100 and 101.
            Assert.Equal(2, model.RunQueryInMemory(serializer.SourceSelection).Count);

            Window2D window = OpenWindow<Window2D>(task);
            Assert.Equal(task.Name, window.Text);
            Assert.Equal("Roads plan", window.DrawingRuleName);
            // The window's first data source runs the same road query in the active model of the
            // current binder.
            Assert.Equal(2, Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel.RunQueryInMemory((QuadriSelection)window.Data[0].Source.Query).Count);
            Assert.Contains(task.GetIdentifier(), Cyvovo.Beldalio.Beldalio.CurrentBinder.Presentations.Identifiers);
        }

        [Fact]
        public void VRAndHeatMapPresentationsOpenIn3DWindows()
        {
            QuadriModel model = Open();
            Start.Application.ActionManager.Find(typeof(VRPresentationTool).FullName).Execute(model);
            var vr = Tool<VRPresentationTool>();
            SubTool<FeatureQueryTool>(vr).Options.SelectionQuery = Roads(model);
            // Set on the main tool's own options; the serializer reads back 40 below.
            vr.Options.Transparency = 40;
            Assert.True(Start.Application.ToolManager.Confirm());

            Start.Application.ActionManager.Find(typeof(HeatMapPresentationTool).FullName).Execute(model);
            SubTool<FeatureQueryTool>(Tool<HeatMapPresentationTool>()).Options.SelectionQuery = Roads(model);
            Assert.True(Start.Application.ToolManager.Confirm());

            QuadriTaskDefinition vrTask = model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == "3D_PRESENTATION");
            QuadriTaskDefinition heatTask = model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == "HEATMAP_PRESENTATION");
            var serializer = new VRPresentationTaskSerializer();
            serializer.InitializeNormal(vrTask);
            Assert.Equal(40, serializer.Transparency);
            // The test sets no sky option, and the VR window is expected to have sky and horizon
            // enabled; the file test stores false and expects them off.
            Assert.True(OpenWindow<Window3D>(vrTask).SkyAndHorizonEnabled);
            Assert.Equal(3, OpenWindow<Window3D>(heatTask).Data.Count);
            // The last confirmed tool, the heat map, leaves the edit-volume interaction controller
            // active.
            Assert.IsType<Cyvovo.Beldalio.Core.PresentationTools.InteractionControllers.EditVolumeInteractionController>(Start.Application.InteractionManager.ActiveController);
        }

        [Fact]
        public void CrossSectionFollowsTheChosenRoadAndIsRedrawnWhenTheModelChanges()
        {
            QuadriModel model = Open();
            Start.Application.ActionManager.Find(typeof(CrossSectionPresentationTool).FullName).Execute(model);
            var tool = Tool<CrossSectionPresentationTool>();
            SubTool<FeatureQueryTool>(tool).Options.SelectionQuery = Roads(model);
            // With the baseline sub-tool active, the selection manager's choices go to it.
            Assert.True(Start.Application.ToolManager.Activate(SubTool<SelectBaseLineTool>(tool), new ToolActivationArgs(null)));
            var select = Cyvovo.Core.Selection.SelectManager.Instance;
            // Sign 200 is a single point of feature type 2, and it is not taken as the baseline:
            // SelectedLine stays null.
            select.ItemChosen(new Cyvovo.Core.Selection.SelectedItemBase(Feature(model, 200)), Cyvovo.Core.Selection.ItemCombinationMethod.Replace);
            Assert.Null(SubTool<SelectBaseLineTool>(tool).Options.SelectedLine);
            select.ItemChosen(new Cyvovo.Core.Selection.SelectedItemBase(Feature(model, 100)), Cyvovo.Core.Selection.ItemCombinationMethod.Replace);
            // Distance, left and right are given in metres; forward and backward are not set here,
            // but the serializer is expected to read 10 for each.
            tool.Options.DistanceInMeters = 20;
            tool.Options.LeftInMeters = 5;
            tool.Options.RightInMeters = 6;
            Assert.True(Start.Application.ToolManager.Confirm());

            QuadriTaskDefinition task = model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == "CROSS_SECTION_PRESENTATION");
            var serializer = new CrossSectionTaskSerializer();
            serializer.InitializeNormal(task);
            Assert.Equal(new double[] { 20, 10, 10, 5, 6 }, new[] { serializer.Distance, serializer.Forward, serializer.Backward, serializer.Left, serializer.Right });
            // Start and End span road 100: from (0,0) to (30,40) is 50 m, then to (30,100) is 60
            // m, so End is 110.
            Assert.Equal(new double[] { 0, 110 }, new[] { serializer.Start, serializer.End });
            OSGCrossSectionWindow window = OpenWindow<OSGCrossSectionWindow>(task);
            var baseline = (Cyvovo.Beldalio.Core.UI.CrossSectionBaseLine)window.SectionModel.BaseLineItem;
            Assert.Equal(100, ((QuadriFeatureItem)baseline.RefToGeometry).FeatureId);
            // One section every 20 m from 0: 0, 20, 40, 60, 80, 100; the next, 120, would lie past
            // the 110 m end.
            Assert.Equal(new double[] { 0, 20, 40, 60, 80, 100 }, baseline.SectionOffsets);

            int redrawn = window.SectionRedrawCount;
            // A batch update on the model must redraw the open section exactly once.
            ApplicationBase.DataManager.OnBatchUpdatesPerformed(model);
            Assert.Equal(redrawn + 1, window.SectionRedrawCount);
        }

        [Fact]
        public void LongSectionOnADrawnAndEditedBaselineAndOnARoadThatIsDeleted()
        {
            QuadriModel model = Open();
            // The configured depths: 3 m left, 7 m right.
            Cyvovo.Beldalio.Core.UI.LongSectionSettings.Default.DefaultSectionDepthLeft = 3;
            // The depths are only set while the action runs: the tool takes them at start-up and
            // keeps 3 and 7 after the settings are put back.
            Cyvovo.Beldalio.Core.UI.LongSectionSettings.Default.DefaultSectionDepthRight = 7;
            try
            {
                Start.Application.ActionManager.Find(typeof(LongSectionPresentationTool).FullName).Execute(model);
            }
            finally
            {
                // Both depths go back to 5 even if Execute throws, so later tests do not see 3 and
                // 7.
                Cyvovo.Beldalio.Core.UI.LongSectionSettings.Default.DefaultSectionDepthLeft = Cyvovo.Beldalio.Core.UI.LongSectionSettings.Default.DefaultSectionDepthRight = 5;
            }
            var tool = Tool<LongSectionPresentationTool>();
            SubTool<FeatureQueryTool>(tool).Options.SelectionQuery = Roads(model);
            var draw = SubTool<DrawBaseLineTool>(tool);
            // DrawLine leaves a line controller active; finishing it fills in the tool's options.
            draw.DrawLine();
            var line = (Cyvovo.Core.Interaction.Geometry.CreateLineController)Start.Application.InteractionManager.ActiveController;
            line.Start = new Cyvovo.Core.Math.Point3D(0, 0, 0);
            line.End = new Cyvovo.Core.Math.Point3D(50, 0, 0);
            line.Finish(null);
            // A straight line from (0,0) to (50,0) gives an end of 50 m.
            Assert.Equal(50, tool.Options.EndInMeters);
            draw.DrawPolyLine();
            var polyline = (Cyvovo.Core.Interaction.Geometry.CreatePolylineController)Start.Application.InteractionManager.ActiveController;
            polyline.Points.AddRange(new[] { new Cyvovo.Core.Math.Point3D(0, 0, 0), new Cyvovo.Core.Math.Point3D(30, 0, 0), new Cyvovo.Core.Math.Point3D(30, 40, 0) });
            // The polyline replaces the line: 30 m east and 40 m north, 70 m in all before the
            // edit.
            polyline.Finish(null);
            Assert.True(Start.Application.ToolManager.Activate(SubTool<EditBaseLineTool>(tool)));
            var edit = (Cyvovo.Core.Interaction.Geometry.EditLineController)Start.Application.InteractionManager.ActiveController;
            // Moving the third vertex to (30,10) shortens the second leg to 10 m, so the baseline
            // becomes 30 + 10 = 40 m.
            edit.LineString2D[2] = new Cyvovo.Core.Math.Point2D(30, 10);
            edit.Finish(null);
            Assert.True(Start.Application.ToolManager.Confirm());

            QuadriTaskDefinition drawn = model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == "LONG_SECTION_PRESENTATION");
            var serializer = new LongSectionTaskSerializer();
            serializer.InitializeNormal(drawn);
            // A drawn baseline is stored as a sketch, not as a reference to a feature.
            Assert.True(serializer.SketchedBaseLine);
            Assert.Equal(new double[] { 0, 0, 30, 0, 30, 10 }, serializer.BaselineForSketchedFeature.SelectMany(p => new[] { p.X, p.Y }));
            // End is the 40 m edited length; Forward and Backward carry the 3 and 7 m depths taken
            // when the tool started.
            Assert.Equal(new double[] { 0, 40, 3, 7 }, new[] { serializer.Start, serializer.End, serializer.Forward, serializer.Backward });
            var depths = (Cyvovo.Beldalio.Core.UI.LongSectionBaseLine)OpenWindow<OSGLongSectionWindow>(drawn).SectionModel.BaseLineItem;
            Assert.Equal(new double[] { 40, 3, 7 }, new[] { depths.LengthOfBaseLine(), depths.SectionsDepthLeft, depths.SectionsDepthRight });

            // Runs the same single long-section tool again, so the variable tool still refers to
            // it.
            Start.Application.ActionManager.Find(typeof(LongSectionPresentationTool).FullName).Execute(model);
            SubTool<FeatureQueryTool>(tool).Options.SelectionQuery = Roads(model);
            Start.Application.ToolManager.Activate(SubTool<SelectBaseLineTool>(tool));
            // Road 101, 10 m long, becomes the baseline of the second long section.
            Cyvovo.Core.Selection.SelectManager.Instance.ItemChosen(new Cyvovo.Core.Selection.SelectedItemBase(Feature(model, 101)), Cyvovo.Core.Selection.ItemCombinationMethod.Replace);
            Assert.True(Start.Application.ToolManager.Confirm());
            // Last takes the newer of the two long-section tasks.
            QuadriTaskDefinition onRoad = model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Last(t => t.TaskTypeTag == "LONG_SECTION_PRESENTATION");
            ((QuadriFeatureSet)model.RunQueryInMemory(Roads(model))).DeleteFeatureById(101);
            // The log is cleared, so Assert.Single sees only the message that the batch update
            // causes.
            Cyvovo.Core.Log.UserLogAppender.Instance.Clear();
            ApplicationBase.DataManager.OnBatchUpdatesPerformed(model);
            // The message names the task before telling that its baseline was deleted.
            Assert.Equal(onRoad.Name + ": The baseline of the long-section has been deleted.", Assert.Single(Cyvovo.Core.Log.UserLogAppender.Instance.Entries).RenderedMessage);
        }

        /// <summary>A plan presentation of the roads, made with the plan tool; its window is open and active.</summary>
        private static QuadriTaskDefinition NewPlan(QuadriModel model)
        {
            Start.Application.ActionManager.Find(typeof(PlanPresentationTool).FullName).Execute(model);
            SubTool<FeatureQueryTool>(Tool<PlanPresentationTool>()).Options.SelectionQuery = Roads(model);
            Assert.True(Start.Application.ToolManager.Confirm());
            // Last takes the newest plan, because a test may already have made one before.
            return model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Last(t => t.TaskTypeTag == "PLAN_PRESENTATION");
        }

        [Fact]
        public void CreateViewpointKeepsTheSightOfThePlanAndReopeningRestoresIt()
        {
            QuadriModel model = Open();
            QuadriTaskDefinition plan = NewPlan(model);
            // The sight of the plan's window is the state the viewpoint must keep.
            OpenWindow<Window2D>(plan).Sight = "x=10 y=20 scale=500";
            var createViewpoint = Start.Application.ActionManager.Find(typeof(SavePresentation).FullName + ":AsViewpoint");
            // Creating a viewpoint needs a presentation task; the model alone is refused.
            Assert.False(createViewpoint.CanExecute(model));
            Assert.True(createViewpoint.CanExecute(plan));
            createViewpoint.Execute(plan);
            Assert.IsType<ViewpointPresentationTool>(Start.Application.ToolManager.ActiveMainTool);
            Assert.True(Start.Application.ToolManager.Confirm());

            QuadriTaskDefinition viewpoint = model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == "VIEWPOINT_PRESENTATION");
            var serializer = new ViewpointPresentationTaskSerializer();
            serializer.InitializeNormal(viewpoint);
            // The viewpoint refers to the plan through the plan's TaskTypeID.
            Assert.Equal(plan.TaskTypeID, serializer.ViewTaskID);
            // Changing the sight and closing the window means only the viewpoint can bring the
            // stored sight back.
            OpenWindow<Window2D>(plan).Sight = "somewhere else";
            OpenWindow<Window2D>(plan).Close();

            // Performing the viewpoint reopens the plan's window with the sight that was saved.
            Cyvovo.Beldalio.Beldalio.TaskPerformerRegistry.FindTaskPerformer(viewpoint).PerformTask(viewpoint);
            Assert.Equal("x=10 y=20 scale=500", OpenWindow<Window2D>(plan).Sight);
        }

        [Fact]
        public void BreakdownStructureByTaskNeedsATaskAndOpensASplitWindow()
        {
            QuadriModel model = Open();
            QuadriTaskDefinition plan = NewPlan(model);
            Start.Application.ActionManager.Find(typeof(BreakdownStructureTool).FullName).Execute(model);
            var options = SubTool<BreakdownTaskSelectionTool>(Tool<BreakdownStructureTool>()).Options;
            // The breakdown tool starts in breakdown by task.
            Assert.Equal(BreakdownStructureTaskSerializer.BreakdownTypes.Task, options.BreakdownType);
            // Without a chosen task, Confirm refuses and makes no task.
            Assert.False(Start.Application.ToolManager.Confirm());
            options.SelectedTask = plan.TaskTypeID;
            Assert.True(Start.Application.ToolManager.Confirm());

            QuadriTaskDefinition breakdown = model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == "BREAKDOWN_STRUCTURE");
            var serializer = new BreakdownStructureTaskSerializer();
            serializer.InitializeNormal(breakdown);
            Assert.Equal(plan.TaskTypeID, serializer.SelectedTaskID);
            var window = OpenWindow<Cyvovo.Beldalio.Core.UI.SplitWindow.TreeListSplitWindow>(breakdown);
            Assert.Equal(plan.TaskTypeID, window.SelectedTaskId);
            Assert.Equal(BreakdownStructureTaskSerializer.BreakdownTypes.Task, window.BreakdownType);
        }

        [Fact]
        public void EveryPresentationTaskOfAModelFileIsReopenedInItsWindowByItsOpener()
        {
            // Values are XML-escaped, because some of them are XML themselves and sit inside the
            // Property element as text.
            Func<string, string, string> property = (tag, value) => "<Property tag='" + tag + "'>" + System.Security.SecurityElement.Escape(value) + "</Property>";
            // The stored selection of the roads, feature type 1, in model 0.
            string roads = property("SourceSelection", "<Selection modelId='0'><FeatureQuery modelId='0' selectAll='false'><FeatureType id='1' mode='Include'/></FeatureQuery></Selection>");
            // The tasks take negative type ids; the viewpoint's ViewTaskID and the tree's
            // SelectedTaskID of -1 point at the task typed -1, the plan.
            string tasks = "<Task name='View' taskType='-6' tag='VIEWPOINT_PRESENTATION'>" + property("ViewTaskID", "-1") + property("Sight", "<Sight view='north'/>") + "</Task>"
                + "<Task name='Plan' taskType='-1' tag='PLAN_PRESENTATION'>" + roads + property("MaxZoomInDistance", "2") + "<Execution name='Plan 1'/></Task>"
                + "<Task name='3D' taskType='-2' tag='3D_PRESENTATION'>" + roads + property("SkyAndHorizon", "false") + "</Task>"
                + "<Task name='Heat' taskType='-3' tag='HEATMAP_PRESENTATION'>" + roads + "</Task>"
                + "<Task name='Cross' taskType='-4' tag='CROSS_SECTION_PRESENTATION'>" + roads + property("IsSketched", "true") + property("SketchedBaseline", "0,0 40,0") + property("Distance", "10") + "</Task>"
                + "<Task name='Long' taskType='-5' tag='LONG_SECTION_PRESENTATION'>" + roads + property("BaselineQuery", "<FeatureQuery modelId='0' selectAll='false'><Instances>100</Instances></FeatureQuery>") + "</Task>"
                + "<Task name='Tree' taskType='-7' tag='BREAKDOWN_STRUCTURE'>" + roads + property("SelectedTaskID", "-1") + "</Task>";
            QuadriModel model = Open();
            model.Save();
            // The tasks are added to the saved file just before its closing Model tag, then the
            // file is opened again as a new model.
            File.WriteAllText(model.FileName, File.ReadAllText(model.FileName).Replace("</Model>", tasks + "</Model>"));
            model = Program.OpenModel(model.FileName);
            // The reopened model becomes active, so the openers work in it.
            Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel = model;

            // Only tasks with a type tag are performed; the untagged Survey task is skipped.
            foreach (QuadriTaskDefinition task in model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Where(t => t.TaskTypeTag != null))
                Cyvovo.Beldalio.Beldalio.TaskPerformerRegistry.FindTaskPerformer(task).PerformTask(task);

            var windows = Start.Application.UI.WindowManager.Windows;
            // Seven tasks give six windows: the viewpoint opens no window of its own but reopens
            // the plan's window, which appears only once.
            Assert.Equal(new[] { "Plan: Window2D", "3D: Window3D", "Heat: Window3D", "Cross: OSGCrossSectionWindow", "Long: OSGLongSectionWindow", "Tree: TreeListSplitWindow" },
                windows.Select(w => w.Text + ": " + w.GetType().Name));
            // The sight the plan's window shows is the view stored in the viewpoint.
            Assert.Equal("north", ((Window2D)windows[0]).Sight);
            Assert.False(((Window3D)windows[1]).SkyAndHorizonEnabled);
            // The sketched baseline runs 40 m from (0,0) to (40,0); at a distance of 10 that gives
            // sections at 0, 10, 20, 30 and 40.
            Assert.Equal(new double[] { 0, 10, 20, 30, 40 }, ((Cyvovo.Beldalio.Core.UI.CrossSectionBaseLine)((OSGCrossSectionWindow)windows[3]).SectionModel.BaseLineItem).SectionOffsets);
            // The baseline query picks road 100, whose length is 50 + 60 = 110 m.
            Assert.Equal(110, ((OSGLongSectionWindow)windows[4]).SectionModel.BaseLineItem.LengthOfBaseLine());
            // The tree window's first display source is the stored roads query, which yields 2
            // features.
            Assert.Equal(2, model.RunQueryInMemory((QuadriSelection)((GraphicalWindow)windows[5]).DisplayData[0].Source.Query).Count);
        }

        [Fact]
        public void AnnotationAndDimensionToolsComeWithTheFeatureToggleOnAnEditablePresentation()
        {
            QuadriModel model = Open();
            // The toggle is read when a tool is built, so a plan tool made while it is off has no
            // text annotation sub-tools.
            Start.Application.Environment.FeatureToggles.EnableDrawinglessTools = false;
            Assert.Empty(new PlanPresentationTool().SubTools.OfType<TextAnnotationToolBase>());
            Start.Application.Environment.FeatureToggles.EnableDrawinglessTools = true;
            try
            {
                var tool = new PlanPresentationTool();
                Start.Application.ToolManager.Activate(tool, new ToolActivationArgs(model));
                SubTool<FeatureQueryTool>(tool).Options.SelectionQuery = Roads(model);
                // While a new presentation is being made, annotation cannot be activated yet.
                Assert.False(Start.Application.ToolManager.Activate(SubTool<TextAnnotationTool>(tool)));
                Assert.True(Start.Application.ToolManager.Confirm());
                var task = (QuadriCompositeTaskDefinition)model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == "PLAN_PRESENTATION");

                // Edit mode on the saved task allows the annotation, punching and dimension tools.
                Assert.True(Start.Application.ToolManager.Activate(tool, new ToolActivationArgs(task, ToolMode.Edit)));
                Assert.True(Start.Application.ToolManager.Activate(SubTool<TextAnnotationTool>(tool)));
                Assert.IsType<Cyvovo.Beldalio.Core.UI.Interaction.TextToolInteractionController>(Start.Application.InteractionManager.ActiveController);
                Assert.True(Start.Application.ToolManager.Activate(SubTool<TextPunchingTool>(tool)));
                // LinearDimension starts a linear-dimension interaction controller.
                SubTool<DimensionTool>(tool).LinearDimension();
                Assert.IsType<Cyvovo.Beldalio.Core.UI.Interaction.LinearDimensionInteractionController>(Start.Application.InteractionManager.ActiveController);
                Start.Application.ToolManager.Deactivate();

                // A read-only task opens in edit mode but refuses the dimension tool.
                task.ReadOnly = true;
                Assert.True(Start.Application.ToolManager.Activate(tool, new ToolActivationArgs(task, ToolMode.Edit)));
                Assert.False(Start.Application.ToolManager.Activate(SubTool<DimensionTool>(tool)));
            }
            finally
            {
                // Deactivates even on failure, so the next test does not find this tool active.
                Start.Application.ToolManager.Deactivate();
            }
        }

        [Fact]
        public void SaveWindowAsPresentationTakesTheTasksTheActive2DWindowShows()
        {
            QuadriModel model = Open();
            NewPlan(model);
            // Single fails unless exactly one action's id ends with this suffix.
            var save = Start.Application.ActionManager.Actions.Single(a => a.Id.EndsWith("SaveWindow:AsPresentation"));
            // With no 2D window showing tasks open, the action cannot execute.
            Assert.False(save.CanExecute(null));
            var tasks = new QuadriSelection(model.ModelId);
            // Task 12 is Survey, whose run gives features 101 and 200 as results.
            tasks.ChoosenTaskDefinitionIds.Add(12);
            var shown = new System.Collections.Generic.List<SourceDisplayDataPair> { new SourceDisplayDataPair(new Cyvovo.Core.Model.QueryObjectSetPair(tasks)) };
            var definition = Start.Application.UI.WindowManager.FindWindowDefinitionByType(typeof(Window2D).ToString());
            // Opens a 2D window that shows the Survey task's results as its data.
            BeldalioCreator.Instance.OpenCreatedWindow(BeldalioCreator.Instance.CreateNewWindow(definition, shown, "Task results", null));
            Assert.True(save.CanExecute(null));
            save.Execute(null);
            Assert.IsType<PlanPresentationTool>(Start.Application.ToolManager.ActiveMainTool);
            Assert.True(Start.Application.ToolManager.Confirm());

            var saved = model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Where(t => t.TaskTypeTag == "PLAN_PRESENTATION").ToList();
            // The plan from NewPlan and the one saved from the window make two plan tasks.
            Assert.Equal(2, saved.Count);
            var serializer = new PlanPresentationTaskSerializer();
            serializer.InitializeNormal(saved[1]);
            Assert.Equal(new[] { 12 }, serializer.SourceSelection.ChoosenTaskDefinitionIds);
            var shows = model.RunQueryInMemory(serializer.SourceSelection);
            // The saved presentation shows the task's results, 101 and 200, including the sign,
            // not only the roads.
            Assert.Equal(new[] { 101, 200 }, Enumerable.Range(0, shows.Count).Select(i => ((QuadriFeatureItem)shows.GetItem(i)).FeatureId));
            Assert.Equal(saved[1].Name, OpenWindow<Window2D>(saved[1]).Text);
        }
    }
}
