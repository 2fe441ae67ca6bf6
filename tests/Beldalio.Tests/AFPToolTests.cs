/*
 * Exercises the AFP tools through the shared application's tool and action managers against a
 * small road model. Each test makes the model the binder's active model and writes rule files
 * under unique names. It then activates a tool, drives its ribbon chunks and dialogs as a user
 * would, and reads the surfaces back through Surfaces. PaveRule builds the graph rule most tests
 * share. Every test deactivates the tool and deletes its files in finally, because the application
 * and its tool manager stay alive across the Server collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.AFP.Tools;
using Cyvovo.Beldalio.Core.Tools;
using Cyvovo.Core.Application;
using Cyvovo.Core.Tools;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>The AFP tools as the start registers them, driven through the host's tool and action managers.</summary>
    [Collection("Server")]
    public class AFPToolTests
    {
        // Roads 100 and 101 (101 changed locally) get their surface set; the bridge 200 must not.
        private const string ModelXml = @"<Model name='Roads'>
  <FeatureType id='1' name='Road'><AttributeType id='30' name='Surface' valueType='String'/></FeatureType>
  <FeatureType id='2' name='Bridge'><AttributeType id='30' name='Surface' valueType='String'/></FeatureType>
  <Feature id='100' type='1'><Value attribute='30'>Gravel</Value></Feature>
  <Feature id='101' type='1'><Value attribute='30'>Gravel</Value></Feature>
  <Feature id='200' type='2'><Value attribute='30'>Gravel</Value></Feature>
  <State feature='101' value='Updated'/>
</Model>";

        /// <summary>
        /// Opens the model XML in a folder of its own and makes it the active model of the current
        /// binder. A default binder is created first when there is none. The tools act on the
        /// active model, so each test calls this before activating one.
        /// </summary>
        private static QuadriModel Open()
        {
            ApplicationBase app = Start.Application;
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(ModelXml);
            if (Cyvovo.Beldalio.Beldalio.CurrentBinder == null)
                Cyvovo.Beldalio.Core.Toolkits.BinderActions.NewDefaultBinder();
            Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel = model;
            return model;
        }

        /// <summary>
        /// Reads Surface (attribute 30) of features 100, 101 and 200 in that order, joined by
        /// spaces, so one string shows all three. For example, after only the changed road is paved
        /// it reads "Gravel Paved Gravel".
        /// </summary>
        private static string Surfaces(QuadriModel model) => string.Join(" ", new[] { 100, 101, 200 }.Select(id =>
            model.Project.GetCompleteFeatureSet().GetItemFromID(id).Attributes.GetAttribute(30).Text));

        /// <summary>A graph rule: a "what" filter of all features, then a modify action setting Surface on roads.</summary>
        internal static AFPGraphRule PaveRule(QuadriModel model)
        {
            // The modify action targets feature type 1 (Road) and sets attribute 30 to Paved. A
            // run over all features therefore leaves the bridge of type 2 as it is.
            var action = new AFPModifyFeatureAction();
            action.Rule.TargetFeatureTypeId = 1;
            action.Rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 30, Value = "Paved" });
            using (var stream = new MemoryStream())
            {
                // The action is stored in the diagram as the Base64 of its BinaryFormatter bytes,
                // inside an Action element with id modify_feature_action. That element follows the
                // saved feature query, which is built from the model id alone and acts as the what
                // filter.
                new BinaryFormatter().Serialize(stream, action);
                return new AFPGraphRule { Name = "Pave", ActionDoc = "<ActionDiagram><Filter>" + new QuadriFeatureQuery(model.ModelId).SaveAsXml()
                    + "<Action id='modify_feature_action'>" + Convert.ToBase64String(stream.ToArray()) + "</Action></Filter></ActionDiagram>" };
            }
        }

        /// <summary>
        /// Runs Pave through AFPTool on changed data only, undoes it, and runs it again on a
        /// dynamic query. It then confirms, checks what the task stored, runs the task in batch and
        /// reopens it with embedded rules. All steps share one activation and one model, so each
        /// expected surface string follows from the state the step before left.
        /// </summary>
        [Fact]
        public void AFPToolRunsSelectedRulesOnEachDataSelectionUndoesConfirmsAndRunsTheTaskInBatch()
        {
            QuadriModel model = Open();
            ToolManager tools = Start.Application.ToolManager;
            // A GUID in the name keeps this rule file apart from any other test's; finally deletes
            // it.
            string file = AFPFileGraphRuleSet.CreateCustomRuleSet("Test-" + Guid.NewGuid().ToString("N"));
            try
            {
                var ruleSet = new AFPFileGraphRuleSet(file);
                ruleSet.Rules.Add(PaveRule(model));
                ruleSet.Save();
                // Single also asserts that exactly one AFPTool is registered with the tool
                // manager.
                AFPTool tool = tools.Tools.OfType<AFPTool>().Single();
                Assert.True(tools.Activate(tool, new ToolActivationArgs(model)));
                // Both ribbon chunks must hold the tool's own Options instance, so what is set on
                // tool.Options below is what the run chunk uses.
                var run = tools.OptionsControls.OfType<AFPRunAutoCheckChunk>().Single();
                Assert.Same(tool.Options, run.Options);
                Assert.Same(tool.Options, tools.OptionsControls.OfType<AFPRuleSetRibbonChunk>().Single().Options);

                // Rule set and rule picked as the rule-set chunk does; only the changed road is run on.
                tool.Options.RuleSet = tool.AddNewRuleSet(file).RuleSet;
                tool.Options.ToggleSelectedRule(tool.Options.RuleSet.Rules.Single());
                // Only road 101 is marked Updated in the model, so this run gives "Gravel Paved
                // Gravel".
                tool.Options.SelType = AFPGraphicRuleSettings.SelectionType.OnlyChangedData;
                run.RunSelectedRules();
                Assert.Equal("Gravel Paved Gravel", Surfaces(model));

                // The undo action is registered under the tool's full type name plus ":Undo".
                // Executing it restores all three surfaces to Gravel.
                var undo = Start.Application.ActionManager.Find(typeof(AFPTool).FullName + ":Undo");
                Assert.True(undo.CanExecute(null));
                undo.Execute(null);
                Assert.Equal("Gravel Gravel Gravel", Surfaces(model));

                // A query from the InputData sub-tool: road 100 only.
                tool.Options.SelType = AFPGraphicRuleSettings.SelectionType.FromDynamicQuery;
                // FromDynamicQuery runs on the InputData sub-tool's query. SelectAll is switched
                // off before feature 100 is set, so the query holds only that road.
                var input = (FeatureQueryToolEx)tool.SubTools.Single(t => t.ToolID == "InputData");
                var selection = new QuadriSelection(model.ModelId);
                selection.FeatureQuery.SelectAll = false;
                selection.FeatureQuery.SetFeatureInstances(new[] { 100 });
                input.Options.SelectionQuery = selection;
                run.RunSelectedRules();
                Assert.Equal("Paved Gravel Gravel", Surfaces(model));

                // Confirming stores the session as a task under the model's task root, found by
                // the serializer tag. Loading it into a fresh serializer checks the file path,
                // selection type and selected rule ids it saved.
                Assert.True(tools.Confirm());
                QuadriTaskDefinition task = model.TaskRoot.SubTaskTypes.OfType<QuadriTaskDefinition>().Single(t => t.TaskTypeTag == AFPTaskSerializer.TAG);
                var saved = new AFPTaskSerializer();
                saved.Initialize(task);
                Assert.Equal(file, saved.GetRuleSetFullPath(model));
                Assert.Equal(AFPGraphicRuleSettings.SelectionType.FromDynamicQuery, saved.SelType);
                Assert.Equal(new[] { ruleSet.Rules[0].Id }, saved.SelectedRuleIds);
                // The result holds every feature the session touched, the undone road too.
                Assert.Equal(new[] { 100, 101 }, task.LastExecution.ResultQuery.GetFeatureInstances().OrderBy(id => id));

                // The task again, in batch, through the performer AFPTool registered.
                model.Project.GetCompleteFeatureSet().GetItemFromID(100).Attributes.GetAttribute(30).Text = "Gravel";
                // Road 100 is reset and the stored result cleared first, so the result checked
                // below can only come from this batch run. The run paves 100 again and records
                // just that feature.
                task.LastExecution.ResultQuery = null;
                // The registry returns the performer for this task, and PerformTask runs the rules
                // and selection the task stored.
                Cyvovo.Beldalio.Beldalio.TaskPerformerRegistry.FindTaskPerformer(task).PerformTask(task);
                Assert.Equal("Paved Gravel Gravel", Surfaces(model));
                Assert.Equal(new[] { 100 }, task.LastExecution.ResultQuery.GetFeatureInstances());

                // Re-opened and confirmed with embedded rules, the task loads those, not the file.
                Assert.True(tools.Activate(tool, new ToolActivationArgs(task)));
                // A plain AFPGraphRuleSet has no file behind it, so confirming with it keeps the
                // rules in the task itself. On the next activation from the task, the selected
                // rule is that embedded one, not Pave from the file.
                tool.Options.RuleSet = new AFPGraphRuleSet();
                tool.Options.RuleSet.Rules.Add(new AFPGraphRule { Name = "Embedded", ActionDoc = "<ActionDiagram/>" });
                tool.Options.ToggleSelectedRule(tool.Options.RuleSet.Rules[0]);
                Assert.True(tools.Confirm());
                Assert.True(tools.Activate(tool, new ToolActivationArgs(task)));
                Assert.Equal("Embedded", Assert.Single(tool.Options.SelectedRules).Name);
            }
            finally
            {
                // Runs even when an assertion fails, so the shared tool manager has no active tool
                // left for the next test and no rule file stays behind.
                tools.Deactivate();
                File.Delete(file);
            }
        }

        /// <summary>
        /// Walks the control tree depth first and yields every descendant of type T. Each child is
        /// checked before the walk recurses into it, and the parent itself is never included.
        /// </summary>
        private static IEnumerable<T> All<T>(Control parent) where T : Control =>
            parent.Controls.Cast<Control>().SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(All<T>(c)));

        /// <summary>Clicks a ribbon button (a check box looking like a button).</summary>
        private static void Click(Control button) =>
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });

        /// <summary>
        /// Clears the grid's selection and selects only the first row that matches, so the dialog
        /// sees exactly that row as selected. First throws when no row matches.
        /// </summary>
        private static DataGridViewRow Select(DataGridView grid, Func<DataGridViewRow, bool> which)
        {
            grid.ClearSelection();
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(which);
            row.Selected = true;
            return row;
        }

        /// <summary>
        /// Writes a rule set holding one set-value rule and a graph rule file of the same name. The
        /// ribbon's first button then picks the file in AFPRuleSetView, RunAFP runs the value rule
        /// on a query of road and bridge, and the ribbon's last button opens the graph rule view,
        /// whose Run all runs Pave on all data.
        /// </summary>
        [Fact]
        public void RuleSetToolSelectsAFileAndRunsItsManagersRulesAndItsGraphRules()
        {
            QuadriModel model = Open();
            ApplicationBase app = Start.Application;
            // Reading Handle creates the main form's window handle if it does not exist yet.
            IntPtr handle = app.MainForm.Handle;
            string name = "Test-" + Guid.NewGuid().ToString("N");
            var ruleSet = new AFPRuleSet(AFPRuleSet.GetFullFileName(name));
            ruleSet.Save();
            var pave = new AFPSetValueOnAttributesRule { Name = "Pave", TargetFeatureTypeId = 1 };
            pave.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 30, Value = "Paved" });
            ruleSet.SetValueOnAttributesRuleManager.Rules.Add(pave);
            ruleSet.SetValueOnAttributesRuleManager.Save();
            // The graph rule file gets the same name as the rule set, so selecting that name also
            // brings in Pave for the graph rule view in the last step.
            string graphFile = AFPFileGraphRuleSet.CreateCustomRuleSet(name);
            var graphRules = new AFPFileGraphRuleSet(graphFile);
            graphRules.Rules.Add(PaveRule(model));
            graphRules.Save();
            try
            {
                AFPRuleSetTool tool = app.ToolManager.Tools.OfType<AFPRuleSetTool>().Single();
                Assert.True(app.ToolManager.Activate(tool, new ToolActivationArgs(model)));
                var ribbon = app.ToolManager.OptionsControls.OfType<AFPRuleSetToolRibbon>().Single();
                // The ribbon's buttons are check boxes. In the order All finds them, the first
                // opens the file choice and the last opens the graph rule view.
                List<CheckBox> buttons = All<CheckBox>(ribbon).ToList();
                // The driver answers the modal AFPRuleSetView by selecting the row tagged with the
                // new name and clicking OK.
                using (var dialogs = new DialogDriver().Answer<AFPRuleSetView>(view =>
                {
                    Select(All<DataGridView>(view).Single(), r => (string)r.Tag == name);
                    All<Button>(view).Single(b => b.Name == "m_OKButton").PerformClick();
                }))
                    Click(buttons.First());
                // After OK, the chosen name is the tool's selected file and is shown as a ribbon
                // label.
                Assert.Equal(name, tool.Options.SelectedFile);
                Assert.Contains(All<Label>(ribbon), l => l.Text == name);

                // RunAFP on the roads and the bridge of a query: the value rule sets only the road.
                var selection = new QuadriSelection(model.ModelId);
                selection.FeatureQuery.SelectAll = false;
                selection.FeatureQuery.SetFeatureInstances(new[] { 100, 200 });
                // The query holds features 100 and 200. The value rule targets type 1, so only
                // road 100 becomes Paved, and 101 stays Gravel because it lies outside the query.
                tool.Options.AFPGraphicSettings.Selection = selection;
                var runAfp = app.ActionManager.Find(typeof(AFPRuleSetTool).FullName + ":RunAFP");
                Assert.True(runAfp.CanExecute(null));
                using (var dialogs = new DialogDriver().Answer<AFPRuleView>(view =>
                {
                    // The rule view lists rules as rows tagged with the rule object; the set-value
                    // rule's row is chosen before Run.
                    Select(All<DataGridView>(view).Single(), r => r.Tag is AFPSetValueOnAttributesRule);
                    All<Button>(view).Single(b => b.Name == "m_RunButton").PerformClick();
                }))
                    runAfp.Execute(null);
                Assert.Equal("Paved Gravel Gravel", Surfaces(model));

                // RunGAFPTool (the ribbon's AFP button) opens the graph rule view; Run all runs on all data.
                Click(buttons.Last());
                // DoEvents lets the click's handling show the graph rule view before the open
                // forms are searched; Last takes the newest one if several exist.
                Application.DoEvents();
                AFPGraphRuleView graphView = Application.OpenForms.OfType<AFPGraphRuleView>().Last();
                All<Button>(graphView).Single(b => b.Name == "m_RunSequenceButton").PerformClick();
                // Run all covers all data, so road 101 is paved too. The bridge is still left
                // alone by the action's target type.
                Assert.Equal("Paved Paved Gravel", Surfaces(model));
            }
            finally
            {
                // Graph rule views left open by the test are closed before the tool is deactivated
                // and both files are removed.
                foreach (Form form in Application.OpenForms.OfType<AFPGraphRuleView>().ToList())
                    form.Close();
                app.ToolManager.Deactivate();
                File.Delete(AFPRuleSet.GetFullFileName(name));
                File.Delete(graphFile);
            }
        }

        /// <summary>
        /// Checks that PropertySetTool opens the property editor view when activated. While the
        /// tool is active, its options collect modified and added features. The editor view found
        /// before activation is closed in finally.
        /// </summary>
        [Fact]
        public void PropertySetToolOpensThePropertyEditorAndCollectsWhatIsEditedWhileActive()
        {
            QuadriModel model = Open();
            ApplicationBase app = Start.Application;
            PropertySetTool tool = app.ToolManager.Tools.OfType<PropertySetTool>().Single();
            var editor = (Cyvovo.Core.UI.UiViewBase)app.UI.WindowManager.FindViewByType(typeof(Cyvovo.Beldalio.Core.UI.PropertyEditor.PropertyEditorView));
            try
            {
                Assert.True(app.ToolManager.Activate(tool, new ToolActivationArgs(model)));
                Assert.True(editor.IsOpen);
                Assert.True(app.ActionManager.Find(typeof(PropertySetTool).FullName + ":OpenPE").CanExecute(null));

                // An edit in the property editor (one undo step) and a new feature.
                QuadriFeatureSet features = model.Project.GetCompleteFeatureSet();
                // The edit is wrapped in UndoBeginRecordChanges and UndoEndRecordChanges as one
                // undo step and shows up as feature 100 in ModifiedObjects. CreateNewFeature on
                // type 2 shows up in AddedObjects.
                model.UndoBeginRecordChanges("Surface");
                features.GetItemFromID(100).Attributes.GetAttribute(30).Text = "Asphalt";
                model.UndoEndRecordChanges();
                QuadriFeatureItem added = features.CreateNewFeature(2);
                Assert.Equal(new object[] { features.GetItemFromID(100) }, tool.Options.ModifiedObjects);
                Assert.Equal(new object[] { added }, tool.Options.AddedObjects);

                // Once the tool is left, edits are no longer collected.
                app.ToolManager.Deactivate();
                // The same kind of edit on feature 101 after deactivation is not collected:
                // ModifiedObjects still holds only feature 100.
                model.UndoBeginRecordChanges("Surface");
                features.GetItemFromID(101).Attributes.GetAttribute(30).Text = "Asphalt";
                model.UndoEndRecordChanges();
                Assert.Single(tool.Options.ModifiedObjects);
            }
            finally
            {
                // Deactivate is called again so that an assertion failing before the first call
                // still leaves no active tool.
                app.ToolManager.Deactivate();
                editor.CloseView();
            }
        }

        /// <summary>
        /// Activates AFPTool and runs Pave over all data. It then uses the rule-set chunk's
        /// new-rule button: the taken name Pave is answered with a message and keeps the form open,
        /// while a new name is saved to the file. Deactivating without Confirm afterwards undoes
        /// the run and leaves no AFP task.
        /// </summary>
        [Fact]
        public void AFPToolRefusesANewRuleWithANameTheSetHasAndCancelRollsTheSessionBack()
        {
            QuadriModel model = Open();
            ToolManager tools = Start.Application.ToolManager;
            string file = AFPFileGraphRuleSet.CreateCustomRuleSet("Test-" + Guid.NewGuid().ToString("N"));
            try
            {
                var ruleSet = new AFPFileGraphRuleSet(file);
                ruleSet.Rules.Add(PaveRule(model));
                ruleSet.Save();
                AFPTool tool = tools.Tools.OfType<AFPTool>().Single();
                Assert.True(tools.Activate(tool, new ToolActivationArgs(model)));
                tool.Options.RuleSet = tool.AddNewRuleSet(file).RuleSet;
                tool.Options.ToggleSelectedRule(tool.Options.RuleSet.Rules.Single());
                tool.Options.SelType = AFPGraphicRuleSettings.SelectionType.AllDataInTheModel;
                tools.OptionsControls.OfType<AFPRunAutoCheckChunk>().Single().RunSelectedRules();
                Assert.Equal("Paved Paved Gravel", Surfaces(model));

                // A new rule from the rule-set chunk: the name "Pave" is taken, "Light" is not.
                var chunk = tools.OptionsControls.OfType<AFPRuleSetRibbonChunk>().Single();
                // The new-rule button is a private field of the chunk, read by reflection, and its
                // control is clicked through Control.OnClick.
                var newRule = (Cyvovo.Core.UI.UiRibbonButton)typeof(AFPRuleSetRibbonChunk).GetField("m_btnNewRule", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(chunk);
                Click(newRule.Control);
                var form = Application.OpenForms.OfType<Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.GraphicalActionForm>().Last();
                var info = All<Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.ActionInforControl>(form).Single();
                info.RuleName = "Pave";
                // Every form shown modally while the first accept click runs is answered with OK.
                // Exactly one such message is expected, for the taken name.
                using (var dialogs = new DialogDriver().Answer<Form>(message => message.DialogResult = DialogResult.OK))
                {
                    ((Button)form.AcceptButton).PerformClick();
                    Assert.Single(dialogs.Answered);
                }
                // The action form is still visible after the refused name, so the same form is
                // accepted again with Light.
                Assert.True(form.Visible);
                info.RuleName = "Light";
                ((Button)form.AcceptButton).PerformClick();
                // A fresh AFPFileGraphRuleSet reads the file again, showing Light was saved after
                // Pave.
                Assert.Equal(new[] { "Pave", "Light" }, new AFPFileGraphRuleSet(file).Rules.Select(r => r.Name));

                // Deactivating without Confirm rolls the session back: all surfaces are Gravel
                // again and no task with the AFP tag is under the task root.
                tools.Deactivate();
                Assert.Equal("Gravel Gravel Gravel", Surfaces(model));
                Assert.DoesNotContain(model.TaskRoot.SubTaskTypes.OfType<QuadriTaskDefinition>(), t => t.TaskTypeTag == AFPTaskSerializer.TAG);
            }
            finally
            {
                tools.Deactivate();
                File.Delete(file);
            }
        }
    }
}
