/*
 * Drives five rule editors of the graph rule view through modal dialogs against a small road
 * model. Each test checks what its editor shows, that Cancel leaves the rule as it was, and that
 * OK writes the edits back. Model opens the XML model in a folder of its own. Open installs a
 * DialogDriver whose answer runs a test's edits on the shown form and then presses OK or Cancel,
 * and it fails if any notes were recorded or if not exactly one dialog was answered. Each test
 * runs Cancel before OK on the same action, so the OK pass starts from the untouched rule and a
 * later reopen shows what OK stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Core.Selection;
using Cyvovo.Core.UI;
using DevExpress.XtraEditors;
using Xunit;
using static Beldalio.Tests.AFPEditorTests;

namespace Beldalio.Tests
{
    /// <summary>The copy, extent, map and special-condition editors, opened as the graph rule view opens them.</summary>
    [Collection("Server")]
    public class AFPCopyExtentMapAndConditionEditorTests
    {
        // Road 100 lies on ref link 500, road 101 on 501; Zone is the only polygon type, Road and
        // Speed limit have line extents; attribute 4 is a name/value list.
        private const string ModelXml = @"<Model name='Roads'>
  <FeatureType id='1' name='Road'><AttributeType id='10' name='Width' valueType='Double'/><AttributeType id='11' name='No' valueType='Int'/>
    <AttributeType id='4' name='Text list' valueType='ValueList'/><LocationalAttributeType id='1' name='Extent' extent='Line'/></FeatureType>
  <FeatureType id='2' name='Sign'><AttributeType id='11' name='No' valueType='Int'/><AttributeType id='20' name='Road' valueType='Int' associated='1'/></FeatureType>
  <FeatureType id='3' name='Zone'><AttributeType id='30' name='Speed' valueType='Int'/><SpatialAttributeType id='5' name='Area'/></FeatureType>
  <FeatureType id='4' name='Speed limit'><AttributeType id='40' name='Speed' valueType='Int'/><LocationalAttributeType id='2' name='Extent' extent='Line'/></FeatureType>
  <RefLink id='500'><Point x='0' y='0'/><Point x='100' y='0'/></RefLink>
  <RefLink id='501'><Point x='0' y='50'/><Point x='100' y='50'/></RefLink>
  <Feature id='100' type='1'><Line type='1' netElement='500' start='0' end='1'/></Feature>
  <Feature id='101' type='1'><Line type='1' netElement='501' start='0' end='1'/></Feature>
</Model>";

        /// <summary>
        /// Reads Start.Application only for whatever its getter does, discarding the value, before
        /// the model is opened.
        /// </summary>
        private static QuadriModel Model()
        {
            _ = Start.Application;
            return AFPRuleStoreTests.OpenInFolderOfItsOwn(ModelXml);
        }

        /// <summary>Opens the action's editor as the graph rule view does; the answer edits it, then OK or Cancel.</summary>
        private static void Open(AFPAction action, QuadriModel model, bool ok, Action<Form> fill)
        {
            // notes is handed to Then and must stay empty; its entries, joined by line breaks,
            // become the failure message after the dialog has closed.
            var notes = new List<string>();
            var driver = new DialogDriver().Answer(Then(notes, form =>
            {
                fill(form);
                // On OK the form's AcceptButton is pressed, or OkOf(form, true) where the form
                // sets none; on Cancel its CancelButton, or the button in its m_btnCancel field.
                return ok ? form.AcceptButton as Button ?? OkOf(form, true) : form.CancelButton as Button ?? Field<Button>(form, "m_btnCancel");
            }));
            // The driver is set up before ShowSettings so its answer is in place when the editor
            // opens, and it is disposed as soon as the call returns.
            using (driver)
                action.ShowSettings(null, model);
            Assert.True(notes.Count == 0, string.Join("\n", notes));
            // Exactly one dialog must have been answered, so an editor that opened none, or opened
            // more than one, fails here.
            Assert.Single(driver.Answered);
        }

        [Fact]
        public void SpecialAttributeConditionPageOfACopiedRoadClassRule()
        {
            QuadriModel model = Model();
            var copy = new AFPCreateFeatureAction();
            // A cloned rule with the road-class auto-create tag on feature type Road (1) gets its
            // special attribute conditions from InitSpecialAttributeCondition, and before keeps
            // their text to compare against.
            copy.Rule.IsClone = true;
            copy.Rule.Tag = "FunksjonellVegklasseAutoCreateRule";
            copy.Rule.FeatureTypeId = 1;
            copy.Rule.InitSpecialAttributeCondition();
            // Each condition becomes its five values joined by spaces, so an empty bound shows as
            // nothing between two spaces.
            Func<AFPSpecialAttributeValueCondition, string> text = c => string.Join(" ", c.AttributeValue, c.TypeVegValue, c.VegkategoriValue, c.VegnummerMin, c.VegnummerMax);
            string[] before = copy.Rule.SpecialAttributeValueCondition.Select(text).ToArray();
            foreach (bool ok in new[] { false, true })
            {
                Open(copy, model, ok, form =>
                {
                    ((TaskSettingDialogBase)form).SwitchToPage(2);
                    // The condition grid sits on the attribute condition page that SwitchToPage(2)
                    // brings up, and it is reached through the page's field.
                    var grid = Field<DataGridView>(Field<UserControl>(form, "m_AttributeConditionPage"), "m_ConditionGrid");
                    // The page shows the rule's conditions, an open bound empty.
                    Assert.Equal(new[] { "1", "19288", "19025", "", "100" }, grid.Rows[2].Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)));
                    // Row 2 is edited before row 0 is removed, so the edited condition ends up at
                    // index 1.
                    grid.Rows[2].Cells[0].Value = "9";
                    grid.Rows[2].Cells[3].Value = "50";
                    grid.Rows.RemoveAt(0);
                });
                // On OK the first condition is gone, and the one that was third, now at index 1,
                // reads 9 19288 19025 50 100 with its attribute and lower bound changed; on Cancel
                // the list equals before.
                string[] expected = ok ? before.Skip(1).Select((c, i) => i == 1 ? "9 19288 19025 50 100" : c).ToArray() : before;
                Assert.Equal(expected, copy.Rule.SpecialAttributeValueCondition.Select(text));
            }
        }

        [Fact]
        public void CopyFromParentEditorShowsTheRuleAndWritesOnOkOnly()
        {
            QuadriModel model = Model();
            var copy = new AFPCopyValueFromMotherAction();
            // Attribute 10 (Width) is preset as the one to copy and is not touched in the form, so
            // it must come back as 10 after both passes.
            copy.Rule.AttrsToCopy.Add(10);
            // name holds the new action's default rule name, which is expected back after Cancel.
            string name = copy.Rule.Name;
            foreach (bool ok in new[] { false, true })
            {
                Open(copy, model, ok, form =>
                {
                    Field<TextBox>(form, "m_txtRuleName").Text = "Road width to signs";
                    Field<LookUpEdit>(form, "m_motherFeatures").EditValue = 1;
                    Field<CheckBox>(form, "m_chkApplyForAllType").Checked = true;
                });
                // Cancel leaves the name, mother type 0 and ApplyForAllType false as the new
                // action had them; OK stores the typed name, Road (1) and true.
                Assert.Equal(ok ? new object[] { "Road width to signs", 1, true, "10" } : new object[] { name, 0, false, "10" },
                    new object[] { copy.Rule.Name, copy.Rule.MotherTypeId, copy.Rule.ApplyForAllType, string.Join(",", copy.Rule.AttrsToCopy) });
            }
            // Reopened, the editor shows what OK wrote.
            Open(copy, model, false, form =>
            {
                Assert.Equal(1, Field<LookUpEdit>(form, "m_motherFeatures").EditValue);
                // Besides the new-row placeholder, the attribute grid has exactly one row, the
                // preset attribute 10.
                Assert.Equal(1, Field<DataGridView>(form, "m_attrTypesToCopy").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            });
        }

        [Fact]
        public void ExtentByPolygonEditorsTakePolygonTypeOrTheSelectedFeaturesLinks()
        {
            QuadriModel model = Model();
            var byType = new AFPCreateExtentByPolygonAction();
            var bySelection = new AFPCreateExtentByPolygonActionForWhat();
            // The preset mapping of Zone's Speed (30) to Speed limit's Speed (40) is not edited
            // and must come back as 30=40 from both passes.
            byType.Rule.MapAttributes.Add(30, 40);
            // Makes the model's first feature the whole current selection, which the by-selection
            // editor takes up when its button is clicked; the finally block clears this shared
            // selection again.
            SelectManager.Instance.ItemChosen(new SelectedItemBase(model.Project.GetCompleteFeatureSet().GetItem(0)), ItemCombinationMethod.Replace);
            try
            {
                foreach (bool ok in new[] { false, true })
                {
                    Open(byType, model, ok, form =>
                    {
                        var polygons = Field<LookUpEdit>(form, "m_polygonFTLookup");
                        // Zone is the only type with a spatial attribute, so it is the only
                        // polygon type offered; Road and Speed limit, the types with line extents,
                        // are the only result types.
                        Assert.Equal(new[] { "Zone" }, polygons.Items.Cast<object>().Select(x => x.ToString()));
                        Assert.Equal(new[] { "Road", "Speed limit" }, Field<LookUpEdit>(form, "m_resultFTLookup").Items.Cast<object>().Select(x => x.ToString()));
                        polygons.EditValue = 3;
                        Field<LookUpEdit>(form, "m_resultFTLookup").EditValue = 4;
                    });
                    Open(bySelection, model, ok, form =>
                    {
                        Field<LookUpEdit>(form, "m_resultFTLookup").EditValue = 4;
                        var button = Field<Button>(form, "m_btnSelNetElements");
                        // The count is (0) on both passes because the Cancel pass stored nothing;
                        // clicking with one feature selected makes it (1).
                        Assert.EndsWith("(0)", button.Text);
                        button.PerformClick();
                        Assert.EndsWith("(1)", button.Text);
                    });
                    // Cancel leaves both type ids at 0, while OK stores Zone (3) and Speed limit
                    // (4).
                    Assert.Equal(ok ? new object[] { 3, 4, "30=40" } : new object[] { 0, 0, "30=40" },
                        new object[] { byType.Rule.PolygonFeatureTypeId, byType.Rule.ResultFeatureTypeId, string.Join(",", byType.Rule.MapAttributes.Select(m => m.Key + "=" + m.Value)) });
                    // The by-selection rule gets a net element query only on OK.
                    Assert.Equal(ok, bySelection.Rule.NetElementQuery != null);
                }
                // Reopened with another selection, the editor shows the links of the features chosen before.
                SelectManager.Instance.ClearCurrentSelection();
                // With the selection cleared the button still ends in (1), so the count comes from
                // the query OK stored and not from the live selection.
                Open(bySelection, model, false, form => Assert.EndsWith("(1)", Field<Button>(form, "m_btnSelNetElements").Text));
            }
            finally
            {
                SelectManager.Instance.ClearCurrentSelection();
            }
        }

        [Fact]
        public void MapFeatureTypeToAttributeEditorWritesItsRowsOnOkOnly()
        {
            QuadriModel model = Model();
            var map = new AFPMapFeaturetypeToAttributeAction();
            // One preset row maps feature type Sign (2) and attribute No (11) to the value 5.
            var entry = new MapFeaturetypeToAttributeType { FeatureTypeID = 2 };
            entry.AttributeMappingValue.Add(new AFPCreateFeatureAttributeRule { TypeId = 11, Value = "5" });
            map.Rule.FeaturetypeAttributeRules.Add(entry);
            string name = map.Rule.Name;
            foreach (bool ok in new[] { false, true })
            {
                var notes = new List<string>();
                // This editor is driven directly rather than through Open: its buttons are fetched
                // by field name, and the number of answered dialogs is not checked.
                using (new DialogDriver().Answer(Then(notes, form =>
                {
                    Field<TextBox>(form, "m_txtRuleName").Text = "Sign numbers";
                    // The first row being edited is read and changed through reflection, one
                    // property name at a time.
                    object row = Field<System.Collections.IList>(form, "m_editingARules")[0];
                    Func<string, System.Reflection.PropertyInfo> property = n => row.GetType().GetProperty(n);
                    // The editor shows the rule's row: feature type Sign, attribute No, value 5.
                    Assert.Equal(new[] { "2", "11", "5" }, new[] { "FeatureTypeId", "AttributeTypeId", "Value" }.Select(n => Convert.ToString(property(n).GetValue(row))));
                    property("Value").SetValue(row, "7");
                    return Field<Button>(form, ok ? "m_btnOk" : "m_btnCancel");
                })))
                    map.ShowSettings(null, model);
                Assert.Empty(notes);
                // Each mapping prints as featuretype:attribute=value, so only OK turns 2:11=5 into
                // 2:11=7 and renames the rule.
                Assert.Equal(ok ? new[] { "Sign numbers", "2:11=7" } : new[] { name, "2:11=5" },
                    new[] { map.Rule.Name, string.Join(" ", map.Rule.FeaturetypeAttributeRules.SelectMany(r => r.AttributeMappingValue.Select(v => r.FeatureTypeID + ":" + v.TypeId + "=" + v.Value))) });
            }
        }

        [Fact]
        public void MapAttributesEditorKeepsItsKeysAndEntriesAndWritesOnOkOnly()
        {
            QuadriModel model = Model();
            var map = new AFPMapAttributesAction();
            // Sign (2) maps its source No (11) to its target Road (20), with one entry that maps 5
            // to 7.
            map.Rule.FeatureTypeId = 2;
            map.Rule.SrcAttrId = 11;
            map.Rule.DstAttrId = 20;
            map.Rule.Entries.Add(new MapAttributeEntry("5", MapAttributeOperator.Equal, "7"));
            string name = map.Rule.Name;
            foreach (bool ok in new[] { false, true })
            {
                Open(map, model, ok, form =>
                {
                    Field<TextBox>(form, "m_txtRuleName").Text = "Numbers to roads";
                    Field<CheckBox>(form, "m_chkAppendToExisting").Checked = true;
                    // Pumps pending window messages after the checkbox change, before the grid is
                    // read.
                    Application.DoEvents();
                    // The key row names the two attributes; the entry row shows its values.
                    var grid = Field<DataGridView>(form, "m_mappingTable");
                    // The new-row placeholder is skipped, and each cell is picked by the column
                    // whose Tag is the same object as the form's m_srcCol or m_dstCol field. The
                    // key row then reads No Road and the entry row reads 5 7.
                    Assert.Equal(new[] { "No Road", "5 7" }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => string.Join(" ",
                        new[] { "m_srcCol", "m_dstCol" }.Select(c => r.Cells.Cast<DataGridViewCell>().First(x => x.OwningColumn.Tag == Field<object>(form, c)).FormattedValue))));
                    // Row 1 is the entry row, and its target value becomes 8.
                    grid.Rows[1].Cells.Cast<DataGridViewCell>().First(x => x.OwningColumn.Tag == Field<object>(form, "m_dstCol")).Value = "8";
                });
                Assert.Equal(ok ? new object[] { "Numbers to roads", true } : new object[] { name, false }, new object[] { map.Rule.Name, map.Rule.AppendToExisting });
                // The keys 2, 11 and 20 stay the same on both passes, while the entry becomes 5=8
                // only on OK.
                Assert.Equal(ok ? "2 11 20 5=8" : "2 11 20 5=7", string.Join(" ", map.Rule.FeatureTypeId, map.Rule.SrcAttrId, map.Rule.DstAttrId, string.Join(",", map.Rule.Entries.Select(e => e.SrcValue + "=" + e.DstValue))));
            }
            // A name/value list key opens its own form from the source column; its OK names the entry at once.
            var list = new AFPMapAttributesAction();
            // The source is attribute 4 of Road, the name/value list Text list, mapped to Width
            // (10).
            list.Rule.FeatureTypeId = 1;
            list.Rule.SrcAttrId = 4;
            list.Rule.DstAttrId = 10;
            Open(list, model, false, form =>
            {
                // The source column must have focus when the value-list button is clicked, because
                // the name/value form is opened from that column.
                Field<DevExpress.XtraGrid.Views.Grid.GridView>(form, "m_mappingTableView").FocusedColumn = Field<DevExpress.XtraGrid.Columns.GridColumn>(form, "m_srcCol");
                // The driver meets the editor first; the form it opened is the last one.
                using (new DialogDriver().Answer<Form>(editor =>
                {
                    Form nameValue = Application.OpenForms.Cast<Form>().Last();
                    // all is declared null first so that the lambda can call itself; it yields
                    // every descendant control of a form, depth first.
                    Func<Control, IEnumerable<Control>> all = null;
                    all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
                    all(nameValue).OfType<TextBox>().First().Text = "Colour";
                    // Index 1 of the first combo box is the choice that the last assert reads back
                    // as Integer.
                    all(nameValue).OfType<ComboBox>().First().SelectedIndex = 1;
                    ((Button)nameValue.AcceptButton).PerformClick();
                }))
                    Field<Button>(form, "m_btnSetValueList").PerformClick();
            });
            // The outer dialog was cancelled, yet the name and value type are already on the rule,
            // because the name/value form's OK writes them at once.
            Assert.Equal("Colour", list.Rule.SrcNameGenericAttr);
            Assert.Equal(QuadriAttributeValueType.Integer, list.Rule.SrcValueTypeGenericAttr);
        }
    }
}
