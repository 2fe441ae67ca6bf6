/*
 * Drives several rule editors through ShowSettings under a DialogDriver, whose answer fills the
 * editors' private controls (found by name through Field) and presses OK or Cancel. Each loop runs
 * Cancel first and then OK on the same action objects. The assertions after the Cancel pass
 * therefore see the starting values, and those after the OK pass see the written values. Dialogs
 * that an editor opens from inside its own modal loop are answered by AnswerNext's polling timer.
 * The second test uses a custom rule set file that it creates and always deletes, and drives the
 * graph rule view's Settings form and the AFP tool's new-rule button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.AFP.Tools;
using Cyvovo.Core.Tools;
using DevExpress.XtraEditors;
using Xunit;
using static Beldalio.Tests.AFPEditorTests;

namespace Beldalio.Tests
{
    /// <summary>The value (with its name/value list), classification-code, design-curve,
    /// height-difference and attribute-type-group editors, the graphic rule settings and the
    /// new-rule name, opened as the program opens them; OK writes back, Cancel does not.</summary>
    [Collection("Server")]
    public class AFPValueCodeCurveHeightAndGroupEditorTests
    {
        private const string ModelXml = @"<Model name='Roads'>
  <FeatureType id='1' name='Road'><AttributeType id='10' name='Width' valueType='Double'/><AttributeType id='11' name='Code' valueType='Text'/><AttributeType id='4' name='Properties' valueType='String'/></FeatureType>
  <FeatureType id='2' name='Sign'><AttributeType id='20' name='Height' valueType='Double'/><AttributeType id='21' name='Label' valueType='Text'/></FeatureType>
  <AttributeTypeGroup id='5' name='Surface' attributes='10 20'/>
  <Feature id='100' type='1'><Value attribute='10'>5.5</Value></Feature>
  <Feature id='200' type='2'/>
</Model>";

        /// <summary>Opens the action's editor as the graph rule view does; the answer edits it, then OK or Cancel.</summary>
        private static void Open(AFPAction action, QuadriModel model, bool ok, Action<Form> fill, string okButton = null)
        {
            var notes = new List<string>();
            // When OK is wanted and a button name is given, that named button is pressed;
            // otherwise OkOf picks the form's OK or Cancel.
            var driver = new DialogDriver().Answer(Then(notes, form => { fill(form); return ok && okButton != null ? Field<Button>(form, okButton) : OkOf(form, ok); }));
            using (driver)
                action.ShowSettings(null, model);
            // Failures collected in notes through Then are reported together, one per line.
            Assert.True(notes.Count == 0, string.Join("\n", notes));
            // Exactly one answered dialog means the driver saw only the editor itself; any nested
            // form goes through AnswerNext instead.
            Assert.Single(driver.Answered);
        }

        /// <summary>Answers the next dialog of an internal type (by name) that the open editor opens.</summary>
        private static void AnswerNext(string typeName, Action<Form> answer)
        {
            // The WinForms timer ticks on the UI thread every 50 ms, so it keeps firing while the
            // editor's modal loop runs.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible);
                if (form == null)
                    return;
                // The timer is disposed before answer runs, so the answer runs only once even if
                // answering starts another modal loop.
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        /// <summary>Types a value into a cell of a grid bound to the editor's rows, as the user does.</summary>
        private static void SetCell(DataGridView grid, int row, string field, object value)
        {
            // The column is found by its bound property name, so column order in the grid does not
            // matter.
            DataGridViewCell cell = grid.Rows[row].Cells.Cast<DataGridViewCell>().First(c => c.OwningColumn.DataPropertyName == field);
            grid.CurrentCell = cell;
            cell.Value = value;
        }

        [Fact]
        public void ValueClassificationCurveHeightAndGroupEditorsWriteBackOnOkOnly()
        {
            var app = Start.Application;
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(ModelXml);
            var values = new AFPModifyFeatureAction();
            var code = new AFPSetCoClassCodeOnAttributeAction();
            var curve = new AFPCreareFeatureFromDesignCurveAction();
            var height = new AFPCreateFeatFromDifferenceHeightAction();
            var group = new AFPModifyAttributeByGroupTypeAction();
            values.Rule.TargetFeatureTypeId = 1;
            values.Rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 4, Value = "" });
            values.Rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 10, Value = "5" });
            // Every rule starts named "Old", so the Cancel pass can show that the name was left
            // alone.
            values.Rule.Name = code.Rule.Name = curve.Rule.Name = height.Rule.Name = group.Rule.Name = "Old";
            var notes = new List<string>();
            foreach (bool ok in new[] { false, true })
            {
                Open(values, model, ok, form =>
                {
                    Field<TextBox>(form, "m_txtRuleName").Text = "Widen";
                    Field<CheckBox>(form, "m_chkAppendToExisting").Checked = true;
                    // Row 1 is the width rule, whose "5" is changed to "7.5".
                    SetCell(Field<DataGridView>(form, "m_attrRules"), 1, "Value", "7.5");
                    // The rule's name/value list attribute opens the generic-properties form.
                    AnswerNext("AFPUpdateGenericPropertiesForm", Then(notes, list =>
                    {
                        Field<DataGridView>(list, "m_Grid").Rows.Add("Owner", QuadriAttributeValueType.String, "Anna");
                        return (Button)list.AcceptButton;
                    }));
                    // AnswerNext is armed before this click because the click blocks until the
                    // generic-properties form closes.
                    Field<Button>(form, "m_btnSetValueList").PerformClick();
                });
                Open(code, model, ok, form =>
                {
                    Field<TextBox>(form, "m_txtRuleName").Text = "Sign label";
                    Field<BindingList<ConcatenatingAttribute>>(form, "m_codeDs").Add(new ConcatenatingAttribute(1, 11, "-", true, null));
                    // The combined key stands for Sign (2) and Label (21), which the OK pass
                    // expects as FeatureTypeId and AttributeTypeId.
                    Field<LookUpEdit>(form, "m_cbxResultAttributeType").EditValue = AFPAttributeFeatureObj.MakeFtIdAtId(2, 21);
                });
                Open(curve, model, ok, form =>
                {
                    Field<TextBox>(form, "m_Name").Text = "Curves";
                    Pick(Field<ComboBox>(form, "m_InputType"), "Road");
                    Pick(Field<ComboBox>(form, "m_TargetType"), "Sign");
                    Pick(Field<ComboBox>(form, "m_ResultAttribute"), "Height");
                });
                Open(height, model, ok, form =>
                {
                    Field<TextBox>(form, "m_txtRuleName").Text = "Steps";
                    Field<LookUpEdit>(form, "m_cbxInputFeatureType").EditValue = 1;
                    Field<LookUpEdit>(form, "m_cbxOutputFeatureType").EditValue = 2;
                    Field<LookUpEdit>(form, "m_cbxAttributeType").EditValue = 20;
                    // Typed with a decimal comma; the OK pass expects DifferenceHight to be 0.25.
                    Field<TextBox>(form, "textDifferenceHeight").Text = "0,25";
                });

                // Its accept button is "add row"; OK is m_btnOk.
                Open(group, model, ok, form =>
                {
                    Field<TextBox>(form, "m_txtRuleName").Text = "Surface";
                    Field<LookUpEdit>(form, "m_cbxResultAttTypeGr").EditValue = 5;
                    Field<Button>(form, "m_btnAdd").PerformClick();
                    var row = Field<DataGridView>(form, "m_dgvAttributeType").Rows[0];
                    var typeColumn = Field<DataGridViewComboBoxColumn>(form, "AttributeTypeColumn");
                    // The type cell takes the attribute type object itself, found by name among
                    // the column's items; Height is attribute 20.
                    row.Cells[typeColumn.Index].Value = typeColumn.Items.Cast<UIProxyItem<QuadriAttributeType>>().Single(x => x.Object.Name == "Height").Object;
                    row.Cells[Field<DataGridViewColumn>(form, "AttributeValueColumn").Index].Value = 3.5;
                }, "m_btnOk");

                AFPSetAttributeInAttributeTypeGrRule g = group.Rule;
                // The Cancel expectations are the rules' starting values; the OK pass expects
                // group 5 with one rule, 20=3.5.
                Assert.Equal(ok ? new object[] { "Surface", 5, "20=3.5" } : new object[] { "Old", -1, "" }, new object[] { g.Name, g.AttributeTypeGroupId, string.Join(",", g.AttributeRules.Select(r => r.TypeId + "=" + r.Value)) });
                AFPSetValueOnAttributesRule v = values.Rule;
                Assert.Equal(ok ? new object[] { "Widen", 1, true } : new object[] { "Old", 1, false }, new object[] { v.Name, v.TargetFeatureTypeId, v.AppendToExisting });
                // The empty rule for attribute 4 stays the same in both passes; only the width
                // rule's value changes.
                Assert.Equal(new[] { "4=", ok ? "10=7.5" : "10=5" }, v.AttributeRules.Select(r => r.TypeId + "=" + r.Value));
                // The single name/value row added through the nested form arrives only on OK.
                Assert.Equal(ok ? new[] { Tuple.Create("Owner", QuadriAttributeValueType.String, "Anna") } : new Tuple<string, QuadriAttributeValueType, string>[0], v.NameValueAttributes);
                AFPSetCoClassCodeOnAttributeRule c = code.Rule;
                Assert.Equal(ok ? new object[] { "Sign label", 2, 21 } : new object[] { "Old", 0, 0 }, new object[] { c.Name, c.FeatureTypeId, c.AttributeTypeId });
                Assert.Equal(ok ? new[] { "1 11 - True" } : new string[0], c.CodeAttributePairValue.Select(x => x.FeatureTypeId + " " + x.AttributeTypeId + " " + x.Delimiter + " " + x.FromMother));
                AFPCreareFeatureFromDesignCurveRule d = curve.Rule;
                Assert.Equal(ok ? new object[] { "Curves", 1, 2, 20 } : new object[] { "Old", 1002001, 0, 0 }, new object[] { d.Name, d.InputFeatureTypeId, d.FeatureTypeId, d.ResultAttributeTypeId });
                AFPCreateFeatFromDifferenceHeightRule h = height.Rule;
                Assert.Equal(ok ? new object[] { "Steps", 1, 2, 20, 0.25 } : new object[] { "Old", 1002001, 1002001, 0, 0.0 }, new object[] { h.Name, h.InputFeatureTypeId, h.ResultFeatureTypeId, h.ResultAttributeTypeId, h.DifferenceHight });
            }
            // An empty list means the nested answers recorded nothing.
            Assert.Empty(notes);
            // Reopened, the editors show what OK wrote.
            Open(values, model, false, form => Assert.Equal(2, Field<System.Collections.IList>(form, "m_editingARules").Count));
            Open(code, model, false, form =>
            {
                Assert.Single(Field<BindingList<ConcatenatingAttribute>>(form, "m_codeDs"));
                Assert.Equal(AFPAttributeFeatureObj.MakeFtIdAtId(2, 21), Field<LookUpEdit>(form, "m_cbxResultAttributeType").EditValue);
            });
            // A code part's format: a custom format of a decimal attribute shows its sample.
            using (var format = new Cyvovo.Beldalio.Core.AFP.Format.FormatEditor(new QuadriAttributeType { ValueType = QuadriAttributeValueType.Decimal }, "0.0 m"))
                Assert.Equal(123.456.ToString("0.0 m"), Field<Label>(format, "m_lblSample").Text);
            // The grid's new-row placeholder is excluded from the count.
            Open(group, model, false, form => Assert.Single(Field<DataGridView>(form, "m_dgvAttributeType").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)));
            // The comma is replaced before the invariant parse, so the check holds whichever
            // decimal separator the text shows.
            Open(height, model, false, form => Assert.Equal(0.25, double.Parse(Field<TextBox>(form, "textDifferenceHeight").Text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture)));
        }

        private static void Pick(ComboBox box, string name)
        {
            // A missing name gives IndexOf -1, which clears the selection.
            box.SelectedIndex = box.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf(name);
        }

        [Fact]
        public void GraphicRuleSettingsAndNewRuleNameWriteBackOnOkOnly()
        {
            var app = Start.Application;
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(ModelXml);
            // The unique name keeps this custom rule set from clashing with other sets; its file
            // is deleted in the finally block.
            string name = "Editors3-" + Guid.NewGuid().ToString("N");
            string file = AFPFileGraphRuleSet.CreateCustomRuleSet(name);
            ToolManager tools = app.ToolManager;
            try
            {
                var ruleSet = new AFPFileGraphRuleSet(file);
                ruleSet.Rules.Add(new AFPGraphRule { Name = "Pave" });
                // A saved rule named "Pave" gives the new-rule dialog an existing name to refuse.
                ruleSet.Save();

                // The graph rule view's Settings button: the choice reaches the tool's settings only on OK.
                var options = new AFPRuleSetToolOptions { Model = model, SelectedFile = name, StartDate = new QuadriDateTime(DateTime.Now) };
                var view = new AFPGraphRuleView(options);
                view.Show();
                foreach (bool ok in new[] { false, true })
                {
                    Field<Button>(view, "m_btnSettings").PerformClick();
                    // The click has returned by now, so the settings editor is shown without
                    // blocking and is found among the open forms.
                    Form editor = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "AFPGraphicRuleSettingsEditor");
                    Field<RadioButton[]>(editor, "m_Types")[3].Checked = true;
                    Field<CheckBox>(editor, "m_SkipHistoric").Checked = false;
                    var types = Field<CheckedListBox>(editor, "m_QueryTypes");
                    types.SetItemChecked(types.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf("Sign"), true);
                    OkOf(editor, ok).PerformClick();
                    // Lets the close from OK or Cancel be processed before Visible is checked.
                    Application.DoEvents();
                    Assert.False(editor.Visible);
                    AFPGraphicRuleSettings s = options.AFPGraphicSettings;
                    // On OK, radio 3 gives FromDynamicQuery and the checked "Sign" gives a
                    // selection whose first type is 2; on Cancel, the defaults remain: all data,
                    // historic data skipped, no selection.
                    Assert.Equal(ok ? new object[] { AFPGraphicRuleSettings.SelectionType.FromDynamicQuery, false, 2 } : new object[] { AFPGraphicRuleSettings.SelectionType.AllDataInTheModel, true, null },
                        new object[] { s.SelType, s.SkipHistoricData, s.Selection?.FeatureQuery.SelectedFeatureTypes.GetItem(0).FeatureTypeId });
                }
                view.Close();

                // The AFP tool's "new rule": a name the set has is refused, Cancel adds nothing, OK adds the rule.
                if (Cyvovo.Beldalio.Beldalio.CurrentBinder == null)
                    Cyvovo.Beldalio.Core.Toolkits.BinderActions.NewDefaultBinder();
                // A binder is created only when none exists, and the test model is made active in
                // it before the tool is activated.
                Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel = model;
                AFPTool tool = tools.Tools.OfType<AFPTool>().Single();
                Assert.True(tools.Activate(tool, new ToolActivationArgs(model)));
                // The tool works on the custom set that holds "Pave".
                tool.Options.RuleSet = tool.AddNewRuleSet(file).RuleSet;
                var chunk = tools.OptionsControls.OfType<AFPEditRulesRibbonChunk>().Single();
                var newRule = Field<Cyvovo.Core.UI.UiRibbonButton>(chunk, "m_btnNewRule");
                bool stayedOpen = false;
                foreach (bool ok in new[] { false, true })
                {
                    var driver = new DialogDriver().Answer<EditRuleNameFrm>(form =>
                    {
                        Field<TextBox>(form, "m_txtName").Text = "Pave";
                        OkOf(form, true).PerformClick();
                        // After the first OK with the existing name "Pave", a DialogResult of None
                        // means the form stayed open.
                        stayedOpen = form.DialogResult == DialogResult.None;
                        Field<TextBox>(form, "m_txtName").Text = "Light";
                        if (ok)
                            OkOf(form, true).PerformClick();
                        else
                            form.DialogResult = DialogResult.Cancel;
                    });
                    using (driver)
                        typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(newRule.Control, new object[] { EventArgs.Empty });
                    Assert.True(stayedOpen);
                    // Cancel adds nothing; OK with "Light" appends it after "Pave".
                    Assert.Equal(ok ? new[] { "Pave", "Light" } : new[] { "Pave" }, tool.Options.RuleSet.Rules.Select(r => r.Name));
                }
            }
            finally
            {
                // Closes any leftover action forms or rule views, even after a failure, before the
                // tool is deactivated and the file deleted.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.GraphicalActionForm || f is AFPGraphRuleView).ToList())
                    form.Close();
                tools.Deactivate();
                File.Delete(file);
            }
        }
    }
}
