/*
 * Drives each AFP rule editor through its real dialog, as ShowSettings or a rule view button opens
 * it. A DialogDriver answers the modal form, fills controls found by private field name through
 * reflection, then clicks OK or Cancel. Each test runs Cancel before OK, so it first checks that
 * the rule still holds its defaults and then that OK wrote the new values. Anything that goes
 * wrong inside an answer, a failed assertion included, is kept as a note rather than thrown. Open
 * fails unless exactly one dialog was answered and no note was taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Core.UI;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>Each AFP rule's editor, opened the way the program opens it; OK writes back, Cancel does not.</summary>
    [Collection("Server")]
    public class AFPEditorTests
    {
        /// <summary>
        /// Road (1) has Width 10 and No 11, and Sign (2) has Code 20; the editors list these types
        /// and attributes by name.
        /// </summary>
        private const string ModelXml = @"<Model name='Roads'>
  <FeatureType id='1' name='Road'><AttributeType id='10' name='Width' valueType='Double'/><AttributeType id='11' name='No' valueType='Int'/></FeatureType>
  <FeatureType id='2' name='Sign'><AttributeType id='20' name='Code' valueType='String'/></FeatureType>
  <Feature id='100' type='1'><Value attribute='10'>5.5</Value></Feature>
</Model>";

        private static QuadriModel Model()
        {
            var app = Start.Application;
            // Each test gets a fresh copy of the model in its own folder.
            return AFPRuleStoreTests.OpenInFolderOfItsOwn(ModelXml);
        }

        /// <summary>A private field of a code-built editor (its controls have no names).</summary>
        internal static T Field<T>(object owner, string name)
        {
            // Walks from the runtime type up through the base types, because GetField on a derived
            // type does not return a private field declared on a base class. The most derived
            // match wins.
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(owner);
            }
            // No type in the chain has the field, so the test fails, naming the form type and the
            // field.
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>An answer: fills the dialog in, then clicks the button it returns; a dialog left open is cancelled and noted.</summary>
        internal static Action<Form> Then(List<string> notes, Func<Form, Button> fill)
        {
            // Runs inside the driver while the dialog is shown modally.
            return form =>
            {
                // Catching here keeps an exception, such as a failed assertion in fill, from
                // leaving the modal dialog open; it is recorded instead.
                try { fill(form).PerformClick(); }
                catch (Exception e) { notes.Add(e.ToString()); }
                // The click did not close the dialog, for example because the editor refused the
                // input. Setting a result closes it as a cancel, and the note makes the test fail.
                if (form.DialogResult == DialogResult.None)
                {
                    notes.Add("still open: " + form.GetType().Name);
                    form.DialogResult = DialogResult.Cancel;
                }
            };
        }

        internal static Button OkOf(Form form, bool ok)
        {
            // OK is the form's accept button, or the save-to-task button for editors without one;
            // Cancel is always the form's cancel button.
            return ok ? form.AcceptButton as Button ?? Field<Button>(form, "m_buttonSavetoTask") : (Button)form.CancelButton;
        }

        /// <summary>Opens the action's editor as the graph rule view does; the answer edits it, then OK or Cancel.</summary>
        private static void Open(AFPAction action, QuadriModel model, bool ok, Action<Form> fill)
        {
            var notes = new List<string>();
            var driver = new DialogDriver().Answer(Then(notes, form => { fill(form); return OkOf(form, ok); }));
            using (driver)
                action.ShowSettings(null, model);
            // Exactly one answered form and no note: a second dialog, such as a message box, or
            // any note breaks the count.
            Assert.Single(driver.Answered.Concat(notes));
        }

        private static void Check(CheckedListBox list, string name)
        {
            // Checks the item whose text equals name and unchecks every other, so the second pass
            // starts from the same checks.
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, list.Items[i].ToString() == name);
        }

        /// <summary>
        /// Five editors are each cancelled and then confirmed with the same input. After Cancel the
        /// rules must hold their defaults, and after OK the input.
        /// </summary>
        [Fact]
        public void ValidationNumberingHistoricalAndExtentEditorsWriteBackOnOkOnly()
        {
            QuadriModel model = Model();
            var validate = new AFPValidateFeatureAction();
            var network = new AFPNetworkValidationAction();
            var numbers = new AFPSetNumbersInAttributeAction();
            var historical = new AFPSetFeatureHistoricalAction();
            var extent = new AFPValidExtentRuleAction();
            // Gives the validation rules a name that differs from what the editor writes.
            validate.Rule.Name = network.Rule.Name = "Old";
            foreach (bool ok in new[] { false, true })
            {
                // Both validation editors use the same field names, so one answer fills either.
                Action<Form> validation = form =>
                {
                    Field<TextBox>(form, "m_Name").Text = "Width check";
                    Field<TextBox>(form, "m_ErrorMessage").Text = "#FEATURE_ID# too wide";
                    Field<ComboBox>(form, "m_Level").SelectedItem = AFPValidationRuleLevel.Warning;
                };
                Open(validate, model, ok, validation);
                Open(network, model, ok, validation);
                Open(numbers, model, ok, form =>
                {
                    Field<TextBox>(form, "m_Start").Text = "10";
                    Field<ComboBox>(form, "m_Method").SelectedItem = NumberingMethod.AlongDirectionOfTheRoad;
                    var grid = Field<DataGridView>(form, "m_Grid");
                    // One numbering row holds feature type 1, attribute 11 and the
                    // ignore-feature-type flag, read back as "1 11 True".
                    grid.Rows.Add(1, 11, true);
                });
                // Checking Sign should store a query on type 2.
                Open(historical, model, ok, form => Check(Field<CheckedListBox>(form, "m_QueryTypes"), "Sign"));
                Open(extent, model, ok, form =>
                {
                    Field<TextBox>(form, "m_CsvFile").Text = "out.csv";
                    Check(Field<CheckedListBox>(form, "m_FeatureTypes"), "Road");
                });

                foreach (AFPValidationRule rule in new[] { validate.Rule, network.Rule })
                {
                    Assert.Equal(ok ? "Width check" : "Old", rule.Name);
                    // Error is the level a rule has before any edit.
                    Assert.Equal(ok ? AFPValidationRuleLevel.Warning : AFPValidationRuleLevel.Error, rule.Level);
                    Assert.Equal(ok ? "#FEATURE_ID# too wide" : "", rule.ErrorMessage);
                }
                Assert.Equal(ok ? 10 : 1, numbers.Rule.StartValue);
                Assert.Equal(ok ? new[] { "1 11 True" } : new string[0], numbers.Rule.Attributes.Select(a => a.FeatureTypeId + " " + a.AttributeTypeId + " " + a.IgnoreFeatureType));
                // The historical rule keeps a query string, parsed back here into type ids.
                Assert.Equal(ok ? new[] { 2 } : new int[0], AFPFormLayout_QueryTypes(historical.Rule.QueryString));
                Assert.Equal(ok ? "out.csv" : null, extent.Rule.CsvFile);
                // The extent rule's type list is null after Cancel and [1] for Road after OK.
                Assert.Equal(ok ? new[] { 1 } : null, extent.Rule.FTypeIds);
            }
            // Reopened, the editors show what OK wrote.
            Open(numbers, model, false, form =>
            {
                // An assertion that fails here is caught by Then and noted, so Open's single-entry
                // check fails.
                Assert.Equal("10", Field<TextBox>(form, "m_Start").Text);
                Assert.Equal(1, Field<DataGridView>(form, "m_Grid").Rows.Count);
            });
            Open(extent, model, false, form => Assert.Equal(new[] { "Road" }, Field<CheckedListBox>(form, "m_FeatureTypes").CheckedItems.Cast<object>().Select(x => x.ToString())));
        }

        /// <summary>
        /// The create-feature editor has a feature type page and a rule page with options, lanes
        /// and attributes, and the gate rule's editor has a condition page at index 2.
        /// </summary>
        [Fact]
        public void CreateFeatureEditorPagesWriteBackOnSaveOnly()
        {
            QuadriModel model = Model();
            var create = new AFPCreateFeatureAction();
            create.Rule.Name = "Old";
            var gate = new AFPCreateFeatureAction();
            gate.Rule.IsClone = true;
            gate.Rule.Tag = "GateAutoCreateRule";
            gate.Rule.FeatureTypeId = 1;
            foreach (bool ok in new[] { false, true })
            {
                Open(create, model, ok, form =>
                {
                    var typePage = Field<UserControl>(form, "m_FeatureTypePage");
                    Field<TextBox>(typePage, "m_NameTextBox").Text = "Roads";
                    var list = Field<ListBox>(typePage, "m_FeatureTypeList");
                    // Selecting by shown text picks Road, so the saved FeatureTypeId is 1.
                    list.SelectedIndex = list.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf("Road");
                    ((TaskSettingDialogBase)form).SwitchToPage(1);
                    var rulePage = Field<UserControl>(form, "m_RuleTypePage");
                    Field<ComboBox>(rulePage, "m_OptionsCombo").SelectedItem = AFPCreateFeatureOptions.OnMissingFeatureByLane;
                    // Two lanes separated by ';' give a LaneValues count of 2.
                    Field<TextBox>(rulePage, "m_LanesTextBox").Text = "1;2";
                    var grid = Field<DataGridView>(rulePage, "m_AttributeGrid");
                    // The attribute choices follow the feature type picked on the first page.
                    Assert.Equal(new[] { "No", "Width" }, ((IEnumerable<UIProxyItem<int>>)Field<DataGridViewComboBoxColumn>(rulePage, "m_AttributeColumn").DataSource).Select(x => x.Name));
                    // The row cells are attribute 10, value "3.5", increment on and step "2", read
                    // back as "10 3.5 True 2".
                    grid.Rows.Add(10, "3.5", true, "2");
                });
                Open(gate, model, ok, form =>
                {
                    ((TaskSettingDialogBase)form).SwitchToPage(2);
                    var page = Field<UserControl>(form, "m_RuleConditionPage");
                    Check(Field<CheckedListBox>(page, "m_TargetList"), "Sign");
                    // The condition row is attribute 11 with the pair 5 and 0, read back as "11 5
                    // 0".
                    Field<DataGridView>(page, "m_ConditionGrid").Rows.Add(11, "5", "0");
                });

                // Cancel leaves the defaults: name Old, type 0, OnMissingFeature and no lanes.
                Assert.Equal(ok ? new object[] { "Roads", 1, AFPCreateFeatureOptions.OnMissingFeatureByLane, 2 } : new object[] { "Old", 0, AFPCreateFeatureOptions.OnMissingFeature, 0 },
                    new object[] { create.Rule.Name, create.Rule.FeatureTypeId, create.Rule.Options, create.Rule.LaneValues.Count });
                Assert.Equal(ok ? new[] { "10 3.5 True 2" } : new string[0], create.Rule.AttributeRules.Select(r => r.TypeId + " " + r.Value + " " + r.IsInc + " " + r.Step));
                Assert.Equal(ok ? new[] { 2 } : new int[0], gate.Rule.TargetFeatureTypes);
                Assert.Equal(ok ? new[] { "11 5 0" } : new string[0], gate.Rule.AttributeConditions.Select(c => c.Key + " " + c.Value.Key + " " + c.Value.Value));
            }
        }

        /// <summary>
        /// The rule view's New button asks for a rule kind, then opens the merge-from-file editor;
        /// Edit reopens that editor for the new rule.
        /// </summary>
        [Fact]
        public void RuleViewCreatesAndEditsMergeAndValidationRules()
        {
            QuadriModel model = Model();
            // A unique name keeps each run's rule set file apart, and saving makes the file exist
            // before the managers use it.
            string file = AFPRuleSet.GetFullFileName("Editors-" + Guid.NewGuid().ToString("N"));
            var ruleSet = new AFPRuleSet(file);
            ruleSet.Save();
            // There is no predefined file; the user-defined file is this test's rule set file.
            var merge = new AFPMergeFromFileRuleManager { PredefinedFile = null, UserDefinedFile = file };
            var view = new AFPRuleView(model, DateTime.Now, null, "Rules", ruleSet.CreateFeatureRuleManager, merge, ruleSet.ValidationRuleManager, ruleSet.SetValueOnAttributesRuleManager);
            view.Show();
            var notes = new List<string>();
            Func<string, Action<Form>> choose = key => Then(notes, form =>
            {
                // Checks only the radio button whose Tag equals the key; the accept button then
                // confirms that choice.
                foreach (RadioButton b in Field<RadioButton[]>(form, "m_Buttons"))
                    b.Checked = (string)b.Tag == key;
                return (Button)form.AcceptButton;
            });
            // Two answers are taken in order: the kind chooser, then the merge editor. The editor
            // gets a name, type Sign and one action row.
            var driver = new DialogDriver().Answer(choose("MergeFromFile")).Answer(Then(notes, form =>
            {
                Field<TextBox>(Field<UserControl>(form, "m_GeneralPage"), "m_NameTextBox").Text = "Signs from file";
                var list = Field<ListBox>(Field<UserControl>(form, "m_FeatureTypePage"), "m_FeatureTypeList");
                list.SelectedIndex = list.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf("Sign");
                // The row holds action type, attribute type 20 and file column "3", read back as
                // "Update 20 3".
                Field<DataGridView>(Field<UserControl>(form, "m_ActionPage"), "m_ActionGrid").Rows.Add(AFPMergeFromFileActionType.Update, 20, "3");
                return Field<Button>(form, "m_buttonSavetoTask");
            }));
            using (driver)
                Field<Button>(view, "NewButton").PerformClick();
            // No answer failed and no dialog stayed open.
            Assert.Empty(notes);
            var rule = Assert.Single(merge.Rules);
            Assert.Equal(new object[] { "Signs from file", 2 }, new object[] { rule.Name, rule.FeatureTypeId });
            Assert.Equal("Update 20 3", string.Join(",", rule.Actions.Select(x => x.ActionType + " " + x.AttributeTypeId + " " + x.FileColumn)));

            // Edit opens the rule with its settings; Cancel leaves it as it was.
            int rows = 0;
            driver = new DialogDriver().Answer(Then(notes, form =>
            {
                rows = Field<DataGridView>(Field<UserControl>(form, "m_ActionPage"), "m_ActionGrid").Rows.Count;
                Field<TextBox>(Field<UserControl>(form, "m_GeneralPage"), "m_NameTextBox").Text = "Other";
                return (Button)form.CancelButton;
            }));
            using (driver)
                Field<Button>(view, "EditButton").PerformClick();
            // Edit opens only the editor, without the kind chooser.
            Assert.Equal(new[] { "AFPMergeFromFileEditor" }, driver.Answered);
            // The editor showed the one saved action row.
            Assert.Equal(1, rows);
            // Cancel discarded the new name "Other".
            Assert.Equal("Signs from file", rule.Name);
            view.Close();
        }

        private static int[] AFPFormLayout_QueryTypes(string xml)
        {
            QuadriFeatureQuery query = QuadriFeatureQuery.CreateFromXml(xml);
            // A null query counts as no types; otherwise the selected feature type ids come back
            // in their stored order.
            return query == null ? new int[0] : Enumerable.Range(0, query.SelectedFeatureTypes.Count).Select(i => query.SelectedFeatureTypes.GetItem(i).FeatureTypeId).ToArray();
        }
    }
}
