/*
 * Drives the presentation tools through the main form's ribbon the way a user would, then checks
 * what the saved model holds. Each test starts from Open, which resets the shared application
 * (active tool, windows, selection) and loads the harbour model into a new binder. Tests then
 * choose items through the SelectManager singleton, click ribbon buttons, set option combo boxes
 * and type points into interaction-controller forms. Finally they call SaveAndReopen and read the
 * saved task back through its serializer. Because every test mutates one application instance and
 * its singletons, the class sits in the "Server" xUnit collection, so these tests do not run in
 * parallel with each other. The last test instead runs the README's shell example with bash and
 * compares its printed output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.Toolkits;
using Cyvovo.Beldalio.Core.UI.OSG;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.UI;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>
    /// The presentation tools (004) as a user reaches them from the start: their ribbon buttons and
    /// option controls, the input of the views, reopening their tasks (as the host does when a task
    /// is opened), and what is saved in the model.
    /// </summary>
    [Collection("Server")]
    public class PresentationRibbonTests
    {
        // Quays (type 1) and a bollard; a survey task made three of them. Presentations: a composite
        // plan of the survey's results under the drawing rule "Sea chart", a 3D of them, a plan of
        // the quays by their type with a viewpoint on it, and a long section of the quays.
        private const string ModelXml = @"<Model name='Harbour'>
  <FeatureType id='1' name='Quay'><SpatialAttributeType id='3084' name='Centre line'/></FeatureType>
  <FeatureType id='2' name='Bollard'/>
  <Feature id='100' type='1'><Point x='0' y='0'/><Point x='40' y='0'/></Feature>
  <Feature id='101' type='1'><Point x='0' y='20'/><Point x='40' y='20'/></Feature>
  <Feature id='102' type='1'><Point x='0' y='40'/><Point x='40' y='40'/></Feature>
  <Feature id='103' type='1'><Point x='0' y='60'/><Point x='40' y='60'/></Feature>
  <Feature id='200' type='2'><Point x='5' y='5'/></Feature>
  <Task name='Survey' taskType='12'><Execution name='Run 1'><Result features='100 101 200'/></Execution></Task>
  <Task name='Quay classes' taskType='13' tag='FieldCodeSet'/>
  <CompositeTask name='Harbour plan' taskType='-1' tag='PLAN_PRESENTATION'>
    <Property tag='SourceSelection'>{survey}</Property>
    <Property tag='DrawingRuleRelativeName'>Sea chart</Property>
  </CompositeTask>
  <Task name='Harbour 3D' taskType='-2' tag='3D_PRESENTATION'><Property tag='SourceSelection'>{survey}</Property></Task>
  <Task name='Quays plan' taskType='-3' tag='PLAN_PRESENTATION'>{quays}<Execution name='Quays plan 1'/></Task>
  <Task name='Quay view' taskType='-4' tag='VIEWPOINT_PRESENTATION'><Property tag='ViewTaskID'>-3</Property><Property tag='Sight'>&lt;Sight view='quay'/&gt;</Property></Task>
  <Task name='Quay long section' taskType='-5' tag='LONG_SECTION_PRESENTATION'>{quays}</Task>
</Model>";

        /// <summary>
        /// Escaped because it becomes the text of a Property element. tasks='12' names the Survey
        /// task by its taskType, and Open replaces {model} with the model id.
        /// </summary>
        private const string Survey = "&lt;Selection modelId='{model}' tasks='12'&gt;&lt;FeatureQuery modelId='{model}'/&gt;&lt;/Selection&gt;";

        /// <summary>
        /// Unlike Survey, this is a whole Property element pasted in for {quays}. It includes only
        /// feature type 1, so it matches the four quays 100 to 103 and not the bollard.
        /// </summary>
        private const string Quays = "<Property tag='SourceSelection'>&lt;Selection modelId='{model}'&gt;&lt;FeatureQuery modelId='{model}' selectAll='false'&gt;&lt;FeatureType id='1' mode='Include'/&gt;&lt;/FeatureQuery&gt;&lt;/Selection&gt;</Property>";

        /// <summary>The start's program with the model open in a new binder, no tool active, no window open, nothing chosen.</summary>
        private static QuadriModel Open()
        {
            // The application outlives each test, so a tool, window or choice left by an earlier
            // test would otherwise shift which tab is last and what the tools act on.
            Start.Application.ToolManager.Deactivate();
            // ToList takes a snapshot first, so closing windows cannot change the collection while
            // it is being enumerated.
            foreach (var window in Start.Application.UI.WindowManager.Windows.ToList())
                window.Close();
            SelectManager.Instance.ClearCurrentSelection();
            // the id the model opens with, which the presentations' queries name
            int id = new QuadriModel("Next").ModelId + 1;
            // {survey} and {quays} are replaced before {model}, so the {model} placeholders inside
            // those two fragments are filled by the last Replace as well.
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(ModelXml.Replace("{survey}", Survey).Replace("{quays}", Quays).Replace("{model}", id.ToString()));
            // The ribbon tools work on the current binder's active model, so the freshly opened
            // model has to be set there.
            BinderActions.NewDefaultBinder();
            Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel = model;
            return model;
        }

        /// <summary>
        /// Callers must continue with the returned instance; tasks found on the old model belong to
        /// the unsaved copy.
        /// </summary>
        private static QuadriModel SaveAndReopen(QuadriModel model)
        {
            model.Save();
            model = Program.OpenModel(model.FileName);
            // Rebinding matters because later ribbon clicks act on the binder's active model, not
            // on the variable the caller holds.
            Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel = model;
            return model;
        }

        private static QuadriTaskDefinition Task(QuadriModel model, string name)
        {
            // Single throws if the name is missing or repeated. Every task name in ModelXml is
            // distinct.
            return model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.Name == name);
        }

        /// <summary>Opens the task as the host does when the user opens it (through its performer).</summary>
        private static GraphicalWindow Perform(QuadriModel model, string name)
        {
            QuadriTaskDefinition task = Task(model, name);
            Cyvovo.Beldalio.Beldalio.TaskPerformerRegistry.FindTaskPerformer(task).PerformTask(task);
            // The performer's window is found by its Tag holding the task's identifier.
            // LastOrDefault takes the newest such window, and the result is null if the performer
            // opened none.
            return Start.Application.UI.WindowManager.Windows.OfType<GraphicalWindow>().LastOrDefault(w => (w.Tag as TaskIdentifier) == task.GetIdentifier());
        }

        /// <summary>
        /// Depth-first over the whole control tree, so controls nested in panels or option controls
        /// are found too. Non-matching controls contribute only their descendants.
        /// </summary>
        private static IEnumerable<T> All<T>(Control parent) where T : Control =>
            parent.Controls.Cast<Control>().SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(All<T>(c)));

        /// <summary>
        /// Assumes the main form has exactly one TabControl, which serves as the ribbon.
        /// </summary>
        private static TabControl Ribbon => Start.Application.MainForm.Controls.OfType<TabControl>().Single();

        /// <summary>Clicks the enabled button of the ribbon tab (shown first, as a user shows it).</summary>
        private static void Click(TabPage tab, string text)
        {
            Ribbon.SelectedTab = tab;
            Button button = All<Button>(tab).Single(b => b.Text == text);
            // The button text is the assertion message, so a disabled button fails the test by
            // name instead of being clicked anyway.
            Assert.True(button.Enabled, text);
            // OnClick is protected on Control. Invoking it by reflection raises the Click handlers
            // directly, with no mouse input or message loop.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        private static void Click(string tab, string text)
        {
            // The tab is matched by its caption, which here is a tool name such as "SaveWindow".
            Click(Ribbon.TabPages.Cast<TabPage>().Single(p => p.Text == tab), text);
        }

        /// <summary>Clicks a button of the active tool's tab (the last one).</summary>
        private static void ClickInTool(string text)
        {
            // Relies on the active tool's tab being the last tab of the ribbon.
            Click(Ribbon.TabPages[Ribbon.TabPages.Count - 1], text);
        }

        /// <summary>The combo box of the active tool's option control of type T.</summary>
        private static ComboBox Combo<T>() where T : RibbonToolOptionsControl
        {
            // Takes the first combo box inside the only option control of type T on that tab.
            return All<ComboBox>(All<T>(Ribbon.TabPages[Ribbon.TabPages.Count - 1]).Single()).First();
        }

        /// <summary>Places the points (and text) in the input of the active interaction controller.</summary>
        private static void Place(string controller, string points, string text = null)
        {
            // The controller's input form is found by its title among the open forms.
            Form input = Application.OpenForms.Cast<Form>().Single(f => f.Text == controller);
            // Points are typed as x,y pairs separated by spaces; "0,0 40,0" is two points.
            All<TextBox>(input).Single(t => t.Name == "Points").Text = points;
            if (text != null)
                All<TextBox>(input).Single(t => t.Name == "Text").Text = text;
            // Pressing Place hands the typed points and text to the controller.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(All<Button>(input).Single(b => b.Name == "Place"), new object[] { EventArgs.Empty });
        }

        [Fact]
        public void RibbonControlsSetTheirToolsOptionsAndSaveWindowKeepsTheDrawingRule()
        {
            // A rule's relative name is its file name without extension, so this file is read back
            // as "Sea chart".
            string rules = Path.Combine(BeldalioConfiguration.GetUserDrawingRuleFolder(), "2DPlan");
            Directory.CreateDirectory(rules);
            File.WriteAllText(Path.Combine(rules, "Sea chart.xml"), "<DrawingRule><Rule name='Quays' featureType='1'/></DrawingRule>");
            QuadriModel model = Open();
            try
            {
                // The plan window of rule "Sea chart" saved as a presentation, its nearest zoom 10 m.
                Perform(model, "Harbour plan");
                // AsPresentation acts on the window that Perform just opened.
                Click("SaveWindow", "AsPresentation");
                ComboBox zoom = Combo<Cyvovo.Beldalio.Core.PresentationTools.MaxZoomLevelControl>();
                // If the item is absent, IndexOf gives -1, which clears the choice and makes the
                // later assertion fail. The "10 m." entry is saved as MaxZoomInDistance 10.
                zoom.SelectedIndex = zoom.Items.IndexOf("10 m.");
                ClickInTool("Confirm");

                // The 3D window saved as a presentation, 65 typed as its transparency; clearing
                // the box keeps it.
                Perform(model, "Harbour 3D");
                Click("SaveWindow", "AsPresentation");
                Combo<Cyvovo.Beldalio.Core.PresentationTools.ShaderOpacityRibbonControl>().Text = "65";
                // Checks that an emptied box does not overwrite the 65 typed before it; 65 is
                // saved as 0.65.
                Combo<Cyvovo.Beldalio.Core.PresentationTools.ShaderOpacityRibbonControl>().Text = "";
                ClickInTool("Confirm");

                // A breakdown by the field code set task the list offers.
                Click("BreakdownStructureTool", "BreakdownStructureTool");
                ComboBox tasks = Combo<Cyvovo.Beldalio.Core.PresentationTools.BreakdownTaskControl>();
                // "Quay classes" has taskType 13, which the breakdown saves as SelectedTaskID.
                tasks.SelectedIndex = tasks.Items.IndexOf("Quay classes");
                ClickInTool("Confirm");

                // Reopening makes the assertions read what was written to file rather than
                // in-memory state.
                model = SaveAndReopen(model);
                var plan = new PlanPresentationTaskSerializer();
                // The model already holds two PLAN_PRESENTATION tasks ("Harbour plan" and "Quays
                // plan"). Last relies on the newly saved one coming after them in the index.
                plan.InitializeNormal(model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Last(t => t.TaskTypeTag == "PLAN_PRESENTATION"));
                Assert.Equal("Sea chart", plan.DrawingRuleRelativeName);
                Assert.Equal(10, plan.MaxZoomInDistance);
                var vr = new VRPresentationTaskSerializer();
                vr.InitializeNormal(model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Last(t => t.TaskTypeTag == "3D_PRESENTATION"));
                // Compared to six decimal places.
                Assert.Equal(0.65, vr.Transparency, 6);
                var breakdown = new BreakdownStructureTaskSerializer();
                breakdown.InitializeNormal(model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == "BREAKDOWN_STRUCTURE"));
                Assert.Equal(13, breakdown.SelectedTaskID);
            }
            finally
            {
                // Removes the rule file so later tests see only the rules they write; the folder
                // itself stays.
                File.Delete(Path.Combine(rules, "Sea chart.xml"));
            }
        }

        [Fact]
        public void ReopeningAViewpointMovesItsPlanWindowWhichCountsItsQuays()
        {
            QuadriModel model = Open();
            GraphicalWindow plan = Perform(model, "Quays plan");
            // The plan's query matches the quays 100 to 103, hence "4 features".
            Assert.Contains("Selection of model " + model.ModelId + ": 4 features", All<ListBox>(plan).Single().Items.Cast<object>().Select(i => i.ToString()));
            GraphicalWindow scene = Perform(model, "Harbour 3D");
            // The 3D window gets its own sight so the test can show that reopening the viewpoint
            // leaves it untouched.
            scene.Sight = "over the harbour";

            // The viewpoint's ViewTaskID is -3, the "Quays plan" task, and its Sight property
            // carries view 'quay'.
            Perform(model, "Quay view");
            Assert.Equal("quay", plan.Sight);
            Assert.Equal("over the harbour", scene.Sight);
        }

        [Fact]
        public void TextAndDimensionPlacedInAnEditedPlanBecomeItsAnnotationSubTaskOnConfirmOnly()
        {
            QuadriModel model = Open();
            // Runs a selection in memory and casts each item of the result to a feature.
            Func<QuadriSelection, List<QuadriFeatureItem>> features = selection =>
            {
                IObjectSet set = model.RunQueryInMemory(selection);
                return Enumerable.Range(0, set.Count).Select(i => (QuadriFeatureItem)set.GetItem(i)).ToList();
            };
            // Counts the features having an attribute whose text equals the given one. This shows
            // whether a placed text still exists.
            Func<string, int> placed = text => features(new QuadriSelection(model.ModelId) { FeatureQuery = { SelectAll = true } }).Count(f => Enumerable.Range(0, f.Attributes.Count).Any(i => f.Attributes.GetAttributeAt(i).Text == text));
            // The first pass confirms and the second cancels. Each pass saves and reopens, so a
            // cancelled annotation must not reach the file.
            foreach (string text in new[] { "Quay 3", "Quay 4" })
            {
                Perform(model, "Harbour plan");
                // The plan task is chosen so the plan tool edits that existing composite task
                // rather than making a new one.
                SelectManager.Instance.ItemChosen(new SelectedItemBase(Task(model, "Harbour plan")), ItemCombinationMethod.Replace);
                Click("PlanPresentationTool", "PlanPresentationTool");
                // This button's text is the full type name of the text annotation tool.
                ClickInTool(typeof(Cyvovo.Beldalio.Core.PresentationTools.TextAnnotationTool).FullName);
                Place("TextToolInteractionController", "12,34", text);
                Click("PlanPresentationTool", "LinearDimension");
                Place("LinearDimensionInteractionController", "0,0 40,0");
                // The text exists in the model as soon as it is placed, before Confirm or Cancel
                // decides its fate.
                Assert.Equal(1, placed(text));
                ClickInTool(text == "Quay 3" ? "Confirm" : "Cancel");
                model = SaveAndReopen(model);
            }

            // Exactly one sub task after both passes means the cancelled pass added none.
            var annotations = (QuadriTaskDefinition)Assert.Single(((QuadriCompositeTaskDefinition)Task(model, "Harbour plan")).SubTaskTypes);
            Assert.Equal("ANNOTATION", annotations.TaskTypeTag);
            var made = new QuadriSelection(model.ModelId) { FeatureQuery = { SelectAll = true } };
            // Restricting to the annotation task's id leaves only the features that the confirmed
            // pass made.
            made.ChoosenTaskDefinitionIds.Add(annotations.TaskTypeID);
            // Expects the text's single point, then the dimension's two points, each written as
            // "x,y" and joined by spaces.
            Assert.Equal(new[] { "12,34", "0,0 40,0" }, features(made).Select(f => string.Join(" ", f.Points.Select(p => p.X + "," + p.Y))));
            Assert.Equal(1, placed("Quay 3"));
            Assert.Equal(0, placed("Quay 4"));
        }

        [Fact]
        public void APolylineBaselineIsDrawnFromItsButton()
        {
            QuadriModel model = Open();
            SelectManager.Instance.ItemChosen(new SelectedItemBase(Task(model, "Quay long section")), ItemCombinationMethod.Replace);
            Click("LongSectionPresentationTool", "LongSectionPresentationTool");
            Click("LongSectionPresentationTool", "DrawPolyLine");
            Place("CreatePolylineController", "0,0 30,0 30,40");
            // Confirm saves the three placed points as the sketched baseline.
            ClickInTool("Confirm");

            model = SaveAndReopen(model);
            var serializer = new LongSectionTaskSerializer();
            serializer.InitializeNormal(Task(model, "Quay long section"));
            Assert.True(serializer.SketchedBaseLine);
            // The baseline points are flattened to x,y pairs so they compare against the typed
            // "0,0 30,0 30,40".
            Assert.Equal(new double[] { 0, 0, 30, 0, 30, 40 }, serializer.BaselineForSketchedFeature.SelectMany(p => new[] { p.X, p.Y }));
        }

        /// <summary>
        /// Replace leaves only the given feature chosen.
        /// </summary>
        private static void Choose(QuadriModel model, int feature) =>
            SelectManager.Instance.ItemChosen(new SelectedItemBase(PresentationToolsTests.Feature(model, feature)), ItemCombinationMethod.Replace);

        /// <summary>Presses Selection in the active tool's query control; returns what its label then says.</summary>
        private static string TakeSelectionAsQuery()
        {
            ClickInTool("FeatureQueryTool");
            Control query = All<Cyvovo.Beldalio.Core.Tools.FeatureQueryRibbonToolOptionsControl>(Ribbon.TabPages[Ribbon.TabPages.Count - 1]).Single();
            // The Selection check box turns the current selection into the tool's query; the label
            // then shows its count.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(All<CheckBox>(query).Single(b => b.Text == "Selection"), new object[] { EventArgs.Empty });
            return All<Label>(query).Single().Text;
        }

        private static PlanPresentationTaskSerializer LastPlan(QuadriModel model)
        {
            var plan = new PlanPresentationTaskSerializer();
            // Same Last ordering as in the first test: a freshly saved plan is expected after the
            // model's existing plans.
            plan.InitializeNormal(model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Last(t => t.TaskTypeTag == "PLAN_PRESENTATION"));
            return plan;
        }

        [Fact]
        public void ANewPlanTakesTheDefaultDrawingRuleOrTheOneChosenInItsControl()
        {
            string rules = Path.Combine(BeldalioConfiguration.GetUserDrawingRuleFolder(), "2DPlan");
            Directory.CreateDirectory(rules);
            File.WriteAllText(Path.Combine(rules, "Plan.xml"), "<DrawingRule/>");
            File.WriteAllText(Path.Combine(rules, "Sea chart.xml"), "<DrawingRule/>");
            QuadriModel model = Open();
            try
            {
                // The null pass chooses no rule and expects the default "Plan". The second pass
                // chooses "Sea chart" in the drawing rule control.
                foreach (string rule in new[] { null, "Sea chart" })
                {
                    Choose(model, 100);
                    Click("PlanPresentationTool", "PlanPresentationTool");
                    // Feature 100 is chosen, so the query taken from the selection holds just that
                    // quay.
                    TakeSelectionAsQuery();
                    if (rule != null)
                    {
                        ClickInTool("DrawingRuleSelectionTool");
                        ComboBox box = Combo<Cyvovo.Beldalio.Core.Tools.DrawingRuleRibbonToolOptionsControl>();
                        box.SelectedIndex = box.Items.IndexOf(rule);
                    }
                    ClickInTool("Confirm");
                    model = SaveAndReopen(model);
                    Assert.Equal(rule ?? "Plan", LastPlan(model).DrawingRuleRelativeName);
                }
            }
            finally
            {
                File.Delete(Path.Combine(rules, "Plan.xml"));
                File.Delete(Path.Combine(rules, "Sea chart.xml"));
            }
        }

        [Fact]
        public void AQueryOfAChosenTaskTakesItsResultsAndMakesAPlan()
        {
            QuadriModel model = Open();
            SelectManager.Instance.ItemChosen(new SelectedItemBase(Task(model, "Survey")), ItemCombinationMethod.Replace);
            Click("PlanPresentationTool", "PlanPresentationTool");
            // The Survey result lists features 100, 101 and 200, hence "3 features".
            Assert.Equal("3 features", TakeSelectionAsQuery());
            ClickInTool("Confirm");
            // The query is saved as a task query naming taskType 12, the Survey task.
            Assert.Equal(new[] { 12 }, LastPlan(SaveAndReopen(model)).SourceSelection.ChoosenTaskDefinitionIds);
        }

        [Fact]
        public void ASectionsEndBoxShowsAndTakesMetres()
        {
            QuadriModel model = Open();
            // The bollard is chosen before the tool starts; the baseline is then picked as quay
            // 100, which runs from 0,0 to 40,0.
            Choose(model, 200);
            Click("CrossSectionPresentationTool", "CrossSectionPresentationTool");
            ClickInTool("SelectBaseLineTool");
            Choose(model, 100);
            ComboBox end = All<ComboBox>(Ribbon.TabPages[Ribbon.TabPages.Count - 1]).Single(c => c.Name == "EndCombobox");
            // The end box defaults to the baseline's length: 40 for quay 100.
            Assert.Equal("40", end.Text);
            end.Text = "30";
            // Taken after the baseline pick, so the query is built from the current selection,
            // quay 100.
            TakeSelectionAsQuery();
            ClickInTool("Confirm");
            var section = new CrossSectionTaskSerializer();
            section.InitializeNormal(SaveAndReopen(model).TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == "CROSS_SECTION_PRESENTATION"));
            Assert.Equal(30, section.End);
        }

        /// <summary>
        /// The README's conversion example, run as written (it registers every part, the
        /// presentation tools too, in Mono's csharp shell), prints what the README shows.
        /// </summary>
        [Fact]
        public void TheReadmesConversionExamplePrintsWhatTheReadmeShows()
        {
            // Climbs five levels from the test binaries' folder to the repository root. This
            // depends on how deep the build output sits.
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));
            List<string> blocks = File.ReadAllText(Path.Combine(root, "README.md")).Split('\n')
                .Aggregate(new List<string> { "" }, (all, line) =>
                {
                    // Collects indented code blocks. A line indented by four spaces is added with
                    // that indent removed, and a blank line inside a block is kept. Any other line
                    // ends the current block and opens an empty one; "    a", "", "    b", "text"
                    // gives "a\n\nb\n".
                    if (line.StartsWith("    ") || (line.Trim().Length == 0 && all.Last().Length > 0))
                        all[all.Count - 1] += (line.Length > 4 ? line.Substring(4) : "") + "\n";
                    else if (all.Last().Length > 0)
                        all.Add("");
                    return all;
                });
            // The example block starts with "cat > old.xml", and the block right after it is taken
            // as its expected output. A missing block gives -1, and blocks[-1] then throws.
            int example = blocks.FindIndex(b => b.StartsWith("cat > old.xml"));
            // A fresh temporary folder per run, so files left by the script cannot affect a later
            // run.
            string folder = Path.Combine(Path.GetTempPath(), "BeldalioTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The symlink places the Beldalio folder beside the script, where the example's
            // relative paths expect it.
            File.WriteAllText(Path.Combine(folder, "example.sh"), "ln -s '" + Path.Combine(root, "Beldalio") + "' Beldalio\n" + blocks[example]);
            var run = new ProcessStartInfo("bash", "example.sh") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(run))
            {
                // Standard error is drained asynchronously while standard output is read, so
                // neither pipe can fill up and block the child process.
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // The script is expected to print "True" followed by exactly the README's output
                // block.
                Assert.Equal("True\n" + blocks[example + 1].Trim(), output.Trim());
                Assert.DoesNotContain("Exception", error.Result);
            }
        }
    }
}
