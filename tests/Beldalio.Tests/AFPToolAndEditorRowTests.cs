/*
 * UI tests that drive the AFP rule editors, the AFP tool on the main window's ribbon, the rule-set
 * view, a polygon extent action and the merge log through the real WinForms controls. Modal
 * dialogs are answered by DialogDriver with a callback that fills the form and returns the button
 * that closes it; problems noted while answering are collected in a list that must stay empty.
 * Protected members such as OnClick, OnSelectionChangeCommitted and ProcessEnterKey are called by
 * reflection, and Pump drains the message queue between steps so that deferred handlers run. Open
 * also makes the model the binder's active one before the ribbon is used, and deactivating the
 * tool in finally keeps later tests from finding it active.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.AFP.Tools;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Xunit;
using static Beldalio.Tests.AFPEditorTests;

namespace Beldalio.Tests
{
    /// <summary>Rows added in the rule editors' grids, the AFP tool's tasks and rule sets, the rule-set view, polygon extents, the merge log.</summary>
    [Collection("Server")]
    public class AFPToolAndEditorRowTests
    {
        /// <summary>
        /// Road and Sign share attribute type 11. Both roads have Surface (30) "Gravel", which the
        /// pave rule turns into "Paved"; feature 100 also has an empty Name (12), and 101 has none.
        /// </summary>
        private const string ModelXml = @"<Model name='Roads'>
  <FeatureType id='1' name='Road'><AttributeType id='10' name='Width' valueType='Double'/><AttributeType id='11' name='No' valueType='Int'/>
    <AttributeType id='12' name='Name' valueType='String'/><AttributeType id='30' name='Surface' valueType='String'/></FeatureType>
  <FeatureType id='2' name='Sign'><AttributeType id='11' name='No' valueType='Int'/></FeatureType>
  <Feature id='100' type='1'><Value attribute='30'>Gravel</Value><Value attribute='12'></Value></Feature>
  <Feature id='101' type='1'><Value attribute='30'>Gravel</Value></Feature>
</Model>";

        /// <summary>
        /// Several rounds are run, since a handler run in one round can post more messages.
        /// </summary>
        private static void Pump()
        {
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        /// <summary>
        /// Only non-public instance methods are found; a name that is not found, or that is
        /// overloaded, makes this throw, so each name used must be unique on that type.
        /// </summary>
        private static void Invoke(object target, Type type, string method, params object[] args) =>
            type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

        private static void Click(Control control) => Invoke(control, typeof(Control), "OnClick", EventArgs.Empty);

        /// <summary>
        /// Depth first, each control before its children; callers use First, ElementAt and Last, so
        /// this order decides which control they get.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>Clicks the cell (twice where the first click only makes it current) and picks the item from its list.</summary>
        private static void Pick(DataGridView grid, int row, int column, string text)
        {
            // Making a cell current can already start editing, depending on the grid's edit mode;
            // BeginEdit is called only when it has not.
            grid.CurrentCell = grid.Rows[row].Cells[column];
            Pump();
            if (!grid.IsCurrentCellInEditMode)
                grid.BeginEdit(true);
            var combo = (ComboBox)grid.EditingControl;
            // The item is found by its display text; a text not in the list gives index -1, which
            // leaves the combo with no selection.
            combo.SelectedIndex = combo.Items.Cast<object>().Select(combo.GetItemText).ToList().IndexOf(text);
            Invoke(combo, typeof(ComboBox), "OnSelectionChangeCommitted", EventArgs.Empty);
            Invoke(combo, typeof(ComboBox), "OnDropDownClosed", EventArgs.Empty);
            // Enter commits the edit and moves on, which is when a new-item row becomes a real
            // row.
            Invoke(grid, typeof(DataGridView), "ProcessEnterKey", Keys.Enter);
            Pump();
        }

        /// <summary>Clicks the cell, types the text and presses Enter.</summary>
        private static void Type(DataGridView grid, int row, int column, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[column];
            Pump();
            if (!grid.IsCurrentCellInEditMode)
                grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            Invoke(grid, typeof(DataGridView), "ProcessEnterKey", Keys.Enter);
            Pump();
        }

        /// <summary>
        /// The new-item row is left out and only the columns' cells are taken; cells are joined by
        /// a space and rows by " | ", so an empty cell shows as two spaces, as in "Width  | No 7".
        /// </summary>
        private static string Cells(DataGridView grid) => string.Join(" | ", grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
            .Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Take(grid.Columns.Count).Select(c => Convert.ToString(c.FormattedValue)))));

        private static void Edit(AFPAction action, QuadriModel model, bool ok, Action<Form> fill)
        {
            var notes = new List<string>();
            // The callback pumps first so the form is fully shown, lets fill work on it, and then
            // closes it with the button OkOf gives for ok.
            using (var driver = new DialogDriver().Answer(Then(notes, form => { Pump(); fill(form); return OkOf(form, ok); })))
                action.ShowSettings(null, model);
            Assert.Empty(notes);
        }

        [Fact]
        public void RowsAreAddedByClicksInTheRuleEditorsGridsWithTheirColumnsTypes()
        {
            // Start.Application is read only so that the application exists before any editor is
            // shown.
            _ = Start.Application;
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(ModelXml);
            var set = new AFPModifyFeatureAction();
            set.Rule.TargetFeatureTypeId = 1;
            var copy = new AFPCopyValueFromMotherAction();
            copy.Rule.MotherTypeId = 1;
            var numbers = new AFPSetNumbersInAttributeAction();
            var map = new AFPMapAttributesAction();
            map.Rule.FeatureTypeId = 1;
            // The first pass cancels every editor and the rules must stay empty; the second pass
            // makes the same clicks and saves them.
            foreach (bool ok in new[] { false, true })
            {
                Edit(set, model, ok, form =>
                {
                    var grid = Field<DataGridView>(form, "m_attrRules");
                    // Each pick in the new-item row adds a rule row: Width in row 0, No in row 1,
                    // and then 7 is typed as No's value; Width's value stays empty, hence "10="
                    // and "11=7" below.
                    Pick(grid, grid.NewRowIndex, 0, "Width");
                    Pick(grid, grid.NewRowIndex, 0, "No");
                    Type(grid, 1, 1, "7");
                    // The new-item row's list opened and left with no pick adds no row.
                    grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
                    grid.BeginEdit(true);
                    Invoke(grid, typeof(DataGridView), "ProcessEnterKey", Keys.Enter);
                    Pump();
                    // Two rule rows plus the new-item row.
                    Assert.Equal(3, grid.Rows.Count);
                });
                Edit(copy, model, ok, form =>
                {
                    var grid = Field<DataGridView>(form, "m_attrTypesToCopy");
                    Pick(grid, grid.NewRowIndex, 0, "Width");
                    Pick(grid, grid.NewRowIndex, 0, "Name");
                });
                Edit(numbers, model, ok, form =>
                {
                    var grid = Field<DataGridView>(form, "m_Grid");
                    // The second button with an image is taken as the add button; each click adds
                    // an empty row that the picks then fill with a feature type and an attribute.
                    Button add = All(form).OfType<Button>().Where(b => b.Image != null).ElementAt(1);
                    add.PerformClick();
                    add.PerformClick();
                    Pick(grid, 0, 0, "Road");
                    Pick(grid, 0, 1, "No");
                    Pick(grid, 1, 0, "Sign");
                    Pick(grid, 1, 1, "No");
                    // The cells keep the ids (checked before OK, whose message box no answer could close).
                    Assert.Equal(new object[] { 1, 11, 2, 11 }, grid.Rows.Cast<DataGridViewRow>().SelectMany(r => new[] { r.Cells[0].Value, r.Cells[1].Value }));
                });
                Edit(map, model, ok, form =>
                {
                    var grid = Field<DataGridView>(form, "m_mappingTable");
                    // Row 0 holds the source attribute in column 0 and the destination in column
                    // 3; each later row maps a value, here 5 to 7.5 and 6 to 8.
                    Pick(grid, 0, 0, "No");
                    Pick(grid, 0, 3, "Width");
                    Type(grid, grid.NewRowIndex, 0, "5");
                    Type(grid, 1, 3, "7.5");
                    Type(grid, grid.NewRowIndex, 0, "6");
                    Type(grid, 2, 3, "8");
                });
                Assert.Equal(ok ? new[] { "10=", "11=7" } : new string[0], set.Rule.AttributeRules.Select(r => r.TypeId + "=" + r.Value));
                Assert.Equal(ok ? new[] { 10, 12 } : new int[0], copy.Rule.AttrsToCopy);
                Assert.Equal(ok ? new[] { "1/11", "2/11" } : new string[0], numbers.Rule.Attributes.Select(a => a.FeatureTypeId + "/" + a.AttributeTypeId));
                // Source No is Int and destination Width is Double, so the entries come back as 5,
                // 7.5, 6 and 8.0; when cancelled, both ids stay 0 and there are no entries.
                Assert.Equal(ok ? new object[] { 11, 10, 5, 7.5, 6, 8.0 } : new object[] { 0, 0 },
                    new object[] { map.Rule.SrcAttrId, map.Rule.DstAttrId }.Concat(map.Rule.Entries.SelectMany(e => new[] { e.SrcValue, e.DstValue })));
            }
            // Reopened, each editor shows the two rows.
            var shown = new List<string>();
            // Reopened and cancelled, each editor shows the rows built from the saved rules.
            Edit(set, model, false, form => shown.Add(Cells(Field<DataGridView>(form, "m_attrRules"))));
            Edit(copy, model, false, form => shown.Add(Cells(Field<DataGridView>(form, "m_attrTypesToCopy"))));
            Edit(numbers, model, false, form => shown.Add(Cells(Field<DataGridView>(form, "m_Grid"))));
            Edit(map, model, false, form => shown.Add(Cells(Field<DataGridView>(form, "m_mappingTable"))));
            Assert.Equal(new[] { "Width  | No 7", "Width | Name", "Road No False | Sign No False", "No Operator Source1 caption Width | 5 Equal  7.5 | 6 Equal  8" }, shown);
        }

        /// <summary>The model file opened as the start opens it, as the binder's active model.</summary>
        private static QuadriModel Open()
        {
            // Reading Handle creates the main window's handle before any ribbon button is clicked.
            _ = Start.Application.MainForm.Handle;
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(ModelXml);
            // The tests share one application, so a binder is made only when none exists yet.
            if (Cyvovo.Beldalio.Beldalio.CurrentBinder == null)
                Cyvovo.Beldalio.Core.Toolkits.BinderActions.NewDefaultBinder();
            Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel = model;
            return model;
        }

        /// <summary>
        /// Attribute 30 of features 100 and 101, joined by a space: "Gravel Gravel" before the pave
        /// rule, "Paved Paved" after it.
        /// </summary>
        private static string Surfaces(QuadriModel model) => string.Join(" ", new[] { 100, 101 }.Select(id => model.Project.GetCompleteFeatureSet().GetItemFromID(id).Attributes.GetAttribute(30).Text));

        /// <summary>A button of the main window's ribbon: a tool's, or one of the active tool's tab.</summary>
        private static void Ribbon(Func<Button, bool> which) => Click(All(Start.Application.MainForm).OfType<Button>().First(which));

        /// <summary>
        /// Single requires exactly one options control of that type to be shown.
        /// </summary>
        private static T Chunk<T>() => Start.Application.ToolManager.OptionsControls.OfType<T>().Single();

        /// <summary>Picks the rule set in the AFP tool's rule-set combo; returns the group it is listed in.</summary>
        private static object PickRuleSet(string name)
        {
            var combo = Field<UiRibbonSearchableCombo>(Chunk<AFPRuleSetRibbonChunk>(), "m_cbRuleSet");
            var box = (ComboBox)combo.Control;
            // Items are matched by how their text ends, so the name need not be the whole text;
            // the group returned lets a caller check which folder's group the set is listed in.
            Assert.Contains(box.Items.Cast<object>(), x => x.ToString().EndsWith(name));
            box.SelectedIndex = box.Items.Cast<object>().ToList().FindIndex(x => x.ToString().EndsWith(name));
            return combo.SelectedItem.Group;
        }

        /// <summary>Checks the set's first rule in the Select rules dialog.</summary>
        private static void SelectRule()
        {
            var notes = new List<string>();
            using (new DialogDriver().Answer<RuleSetEditorFrm>(Then(notes, form =>
            {
                // The first check box cell of row 0 is ticked, which selects the set's first rule,
                // and Save closes the dialog.
                Field<DataGridView>(form, "m_ruleSetGrid").Rows[0].Cells.OfType<DataGridViewCheckBoxCell>().First().Value = true;
                return Field<Button>(form, "m_btnSave");
            })))
                Click(Field<UiRibbonButton>(Chunk<AFPRunAutoCheckChunk>(), "m_btnSelectRules").Control);
            Assert.Empty(notes);
        }

        [Fact]
        public void AFPTaskOfAProjectRuleSetKeepsItsRulesAfterASaveAndCancelRollsBackAfterThePropertySetTool()
        {
            ToolManager tools = Start.Application.ToolManager;
            QuadriModel model = Open();
            // The set is written to the model's ProjectRule folder, so the combo lists it in the
            // project group, as checked below.
            string file = Path.Combine(Path.GetDirectoryName(model.FileName), "ProjectRule", "Paving" + AFPFileGraphRuleSet.FileExt);
            AFPFileGraphRuleSet.MakeEmptyRuleSet(file);
            var ruleSet = new AFPFileGraphRuleSet(file);
            ruleSet.Rules.Add(AFPToolTests.PaveRule(model));
            ruleSet.Save();
            AFPTool tool = tools.Tools.OfType<AFPTool>().Single();
            try
            {
                // The property-set tool on and off, then an AFP run that is cancelled.
                Ribbon(b => b.Tag is PropertySetTool);
                Ribbon(b => b.Text == "Cancel");
                Ribbon(b => b.Tag == tool);
                Assert.Same(Field<object>(Chunk<AFPRuleSetRibbonChunk>(), "m_projectRuleGrp"), PickRuleSet("Paving"));
                SelectRule();
                Click(Field<UiRibbonButton>(Chunk<AFPRunAutoCheckChunk>(), "m_btnRun").Control);
                Assert.Equal("Paved Paved", Surfaces(model));
                Ribbon(b => b.Text == "Cancel");
                // Cancel rolls the run's changes back, so both surfaces are gravel again.
                Assert.Equal("Gravel Gravel", Surfaces(model));

                // Confirmed, saved and opened again from the file, the task has its rule set and rule.
                Ribbon(b => b.Tag == tool);
                PickRuleSet("Paving");
                SelectRule();
                // Confirm keeps the AFP task; the model is then saved and opened again, and the
                // new model is made active before the task is looked up.
                Ribbon(b => b.Text == "Confirm");
                model.Save();
                model = Program.OpenModel(model.FileName);
                Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel = model;
                // The AFP task is found among the root's task types by its tag.
                QuadriTaskDefinition task = model.TaskRoot.SubTaskTypes.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == AFPTaskSerializer.TAG);
                Assert.True(tools.Activate(tool, new ToolActivationArgs(task)));
                Assert.Equal(new[] { "Pave" }, tool.Options.SelectedRules.Select(r => r.Name));
                Assert.Equal(file, ((AFPFileGraphRuleSet)tool.Options.RuleSet).FullPath);
                // Run takes clicks again half a second after a run.
                System.Threading.Thread.Sleep(600);
                Pump();
                Click(Field<UiRibbonButton>(Chunk<AFPRunAutoCheckChunk>(), "m_btnRun").Control);
                Assert.Equal("Paved Paved", Surfaces(model));
                Ribbon(b => b.Text == "Cancel");
                // After Cancel, the saved task is performed through its performer, and the rule
                // paves both roads again.
                Cyvovo.Beldalio.Beldalio.TaskPerformerRegistry.FindTaskPerformer(task).PerformTask(task);
                Assert.Equal("Paved Paved", Surfaces(model));
            }
            finally
            {
                // Deactivate runs even when an assertion fails, so the next test starts with no
                // tool active.
                tools.Deactivate();
            }
        }

        [Fact]
        public void RuleSetViewNewWritesASetItListsAndReadOpensTheGraphRuleViewOfTheChosenSet()
        {
            QuadriModel model = Open();
            string name = "Read-" + Guid.NewGuid().ToString("N");
            // The user folder is where the view's New + is expected to write the set.
            string file = Path.Combine(AFPRuleSet.GetUserPath(), name + AFPFileGraphRuleSet.FileExt);
            try
            {
                Ribbon(b => b.Tag is AFPRuleSetTool);
                var notes = new List<string>();
                // New + adds a row, the name is typed into its first cell and the row is selected;
                // Read then writes the set's file and opens a graph rule view, which is closed
                // right after.
                using (new DialogDriver().Answer<AFPRuleSetView>(Then(notes, view =>
                {
                    var grid = All(view).OfType<DataGridView>().Single();
                    All(view).OfType<Button>().Single(b => b.Text == "New +").PerformClick();
                    Type(grid, grid.Rows.Count - 1, 0, name);
                    grid.Rows[grid.Rows.Count - 1].Selected = true;
                    return All(view).OfType<Button>().Single(b => b.Text == "Read");
                })))
                    Click(All(Chunk<AFPRuleSetToolRibbon>()).OfType<CheckBox>().First());
                Pump();
                Application.OpenForms.OfType<AFPGraphRuleView>().Single().Close();
                Assert.True(File.Exists(file));
                var ruleSet = new AFPFileGraphRuleSet(file);
                ruleSet.Rules.Add(AFPToolTests.PaveRule(model));
                ruleSet.Save();
                using (new DialogDriver().Answer<AFPRuleSetView>(Then(notes, view =>
                {
                    var grid = All(view).OfType<DataGridView>().Single();
                    // The view's rows carry the set's name in Tag, so the row of the new set is
                    // found by it.
                    grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Tag == name).Selected = true;
                    return All(view).OfType<Button>().Single(b => b.Text == "Read");
                })))
                    Click(All(Chunk<AFPRuleSetToolRibbon>()).OfType<CheckBox>().First());
                Pump();
                Assert.Empty(notes);
                AFPGraphRuleView graphView = Application.OpenForms.OfType<AFPGraphRuleView>().Single();
                // Rows with no bound rule, such as a new-item row, give null and are dropped.
                Assert.Equal(new[] { "Pave" }, All(graphView).OfType<DataGridView>().First().Rows.Cast<DataGridViewRow>().Select(r => ((AFPGraphRule)r.DataBoundItem)?.Name).Where(n => n != null));
            }
            finally
            {
                foreach (Form form in Application.OpenForms.OfType<AFPGraphRuleView>().ToList())
                    form.Close();
                Start.Application.ToolManager.Deactivate();
                File.Delete(file);
            }
        }

        [Fact]
        public void ExtentByPolygonEndsWhereTheLinkCrossesThePolygon()
        {
            _ = Start.Application;
            // The link runs from x 0 to x 200 and the zone covers x 100 to 150, so the extent cut
            // by the zone is expected to run from 100/200 = 0.5 to 150/200 = 0.75 along the link.
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(@"<Model name='Roads'>
  <FeatureType id='1' name='Road'><AttributeType id='14' name='Class' valueType='String'/><AttributeType id='12' name='Owner' valueType='String'/>
    <LocationalAttributeType id='1' name='Extent' extent='Line'/></FeatureType>
  <FeatureType id='3' name='Zone'><AttributeType id='30' name='Speed' valueType='Int'/></FeatureType>
  <FeatureType id='4' name='Speed limit'><AttributeType id='40' name='Speed' valueType='Int'/><LocationalAttributeType id='2' name='Extent' extent='Line'/></FeatureType>
  <RefLink id='500'><Point x='0' y='0'/><Point x='200' y='0'/></RefLink>
  <Feature id='100' type='1'><Value attribute='12'>State</Value><Value attribute='14'></Value><Line type='1' netElement='500' start='0' end='1'/></Feature>
  <Feature id='300' type='3'><Value attribute='30'>30</Value><Point x='100' y='-10'/><Point x='150' y='-10'/><Point x='150' y='10'/><Point x='100' y='10'/></Feature>
</Model>");
            // What: the zones; the link sequence: the road's links, as the editor's button takes them from the road selected.
            var road = new QuadriSelection(model.ModelId);
            road.FeatureQuery.SetFeatureInstances(new[] { 100 });
            // The step runs over the zones (type 3), takes its links from the selected road and
            // writes a type 4 feature for each crossing.
            AFPMapValidateMergeTests.RunGraphRule(model, AFPMapValidateMergeTests.Step(new QuadriFeatureQuery(model.ModelId, new[] { 3 }), "create_extent_by_polygon_network_action_for_what", a =>
            {
                AFPCreateExtentByPolygon rule = ((AFPCreateExtentByPolygonActionForWhat)a).Rule;
                rule.NetElementQuery = road;
                rule.ResultFeatureTypeId = 4;
            }));
            var limit = model.Project.GetCompleteFeatureSet();
            // The one type 4 feature is found among all features, and its first locational
            // attribute is its line extent.
            var extent = (QuadriLineExtentAttribute)Enumerable.Range(0, limit.Count).Select(limit.GetItem).Single(f => f.FeatureTypeId == 4).LocationalAttributes.GetLocationalAttributeAt(0);
            Assert.Equal(new[] { 0.5, 0.75 }, new[] { extent.Start, extent.End });
        }

        [Fact]
        public void TheMergeLogShowsEachEntry()
        {
            QuadriModel model = Open();
            string csv = Path.Combine(Path.GetDirectoryName(model.FileName), "roads.csv");
            File.WriteAllLines(csv, new[] { "Gravel;B" });
            // The file has one row, "Gravel;B": the condition matches column 1 against Surface,
            // and the action checks Name against column 2.
            var merge = new AFPMergeFromFileRule { FeatureTypeId = 1, Format = { StartRow = 1, Separators = ";", ColumnCount = 2 } };
            merge.Conditions.Add(new AFPMergeFromFileCondition { AttributeTypeId = 30, FileColumn = 1 });
            merge.Actions.Add(new AFPMergeFromFileAction { AttributeTypeId = 12, FileColumn = 2, ActionType = AFPMergeFromFileActionType.Validate });
            // The log is cleared so that only this run's entries are shown.
            Cyvovo.Core.Log.UserLogAppender.Instance.Clear();
            // The file dialog opened by the run is answered with the CSV's path.
            using (new DialogDriver().Answer<Form>(f => AFPMapValidateMergeTests.PickFile(f, csv)))
                Assert.True(((AFPRuleBase)merge).Run(model, DateTime.Today, null));
            Pump();
            // The main window's last list box holds the log entries, one item each.
            var shown = All(Start.Application.MainForm).OfType<ListBox>().Last().Items.Cast<object>().Select(Convert.ToString).ToList();
            Assert.Equal(new[] { "WARN: Feature Road \"Road 100\" (100) is invalid (no gate name value): feature 100 could not take the value \"B\". (Road 100)",
                "INFO: 2 of the model's 2 feature(s) checked against the file: feature type Road.", "WARN: 1 feature(s) have no value in the file.", "WARN: Can not find gate code for 0 feature(s)." }, shown);
        }

        [Fact]
        public void TheActionFormNamesEachAction()
        {
            QuadriModel model = Open();
            // CreateCustomRuleSet returns the file's path; its name without the extension is what
            // the rule-set combo lists.
            string file = AFPFileGraphRuleSet.CreateCustomRuleSet("Names-" + Guid.NewGuid().ToString("N"));
            var ruleSet = new AFPFileGraphRuleSet(file);
            ruleSet.Rules.Add(AFPToolTests.PaveRule(model));
            ruleSet.Save();
            try
            {
                Ribbon(b => b.Tag is AFPTool);
                PickRuleSet(Path.GetFileName(file).Replace(AFPFileGraphRuleSet.FileExt, ""));
                // The set's one rule is the gallery's only item, and clicking it opens the
                // graphical action form.
                var rule = (UiRibbonItem)Field<UiRibbonGallery>(Chunk<AFPRuleSetRibbonChunk>(), "m_ruleGallery").RibbonChunkItems.Single();
                Click(rule.Control);
                Pump();
                var form = Application.OpenForms.OfType<Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.GraphicalActionForm>().Single();
                ListBox steps = All(form).OfType<ListBox>().Single();
                // The steps list shows "What" and then the rule's action, indented beneath it.
                Assert.Equal(new[] { "What", "    Modify feature" }, steps.Items.Cast<object>().Select(steps.GetItemText));
            }
            finally
            {
                foreach (Form form in Application.OpenForms.OfType<Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.GraphicalActionForm>().ToList())
                    form.Close();
                Start.Application.ToolManager.Deactivate();
                File.Delete(file);
            }
        }
    }
}
