/*
 * Edits one attribute-mapping rule in a modal dialog. The constructor copies the rule's attribute
 * ids and entries into m_entries and binds them to the grid. Choosing a feature type fills m_atSet
 * and the attribute lookup. Grid events then use m_atSet and the ids held in row 0 to pick an
 * editor for each cell, block edits on fixed cells, label the key row and check typed values. On
 * OK, the name and the grid are checked, and the rule's fields and entries are then overwritten
 * from the dialog. While m_atSet is still null, every handler that reads it keeps the default
 * editors and skips value checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Beldalio.Core.QuadriModel;
using Beldalio.Core.UI.FeatureQueryControl;
using Beldalio.Core.UI.SystemEditor;
using Cyvovo.Core;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.AFP.Properties;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using System.Linq;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Dialog that edits one AFPMapAttributes rule. Data source row 0 of the grid is the key row,
    /// holding the source and destination attribute type ids. Each later row is a condition on the
    /// source value and the destination value it yields. Only the later rows become rule entries.
    /// </summary>
    public class AFPMapAttributesEditor : Form
    {
        private AFPMapAttributes m_rule;
        private QuadriModel m_model;
        /// <summary>
        /// Attribute types of the feature type chosen in m_cbxResultFeatureType. It is replaced on
        /// each change and is null before the first one, which makes GetAttributeType return null.
        /// </summary>
        private QuadriAttributeTypeSet m_atSet;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its value is a FeatureTypeId, and each change re-targets m_atSet and the attribute list
        /// offered in the key row.
        /// </summary>
        private DevExpress.XtraEditors.LookUpEdit m_cbxResultFeatureType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_txtRuleName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtRuleDesc;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;
        private DevExpress.XtraGrid.GridControl m_mappingTable;
        private DevExpress.XtraGrid.Views.Grid.GridView m_mappingTableView;
        private DevExpress.XtraGrid.Columns.GridColumn m_srcCol;
        private DevExpress.XtraGrid.Columns.GridColumn m_opCol;
        private DevExpress.XtraGrid.Columns.GridColumn m_dstCol;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Editor for both key-row id cells. Its list holds only the attribute types that passed
        /// the filter in OnRefFeatureTypeChanged, and it stores their Id.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_atLookup;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit m_strEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit m_numberEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_srcEnumEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_dstEnumEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit m_dateEditor;
        private DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit m_timeEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit m_dateTimeEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit m_boolEdit;
        private DevExpress.XtraGrid.Columns.GridColumn m_srcCol1;
        /// <summary>
        /// Mirrors rule.AppendToExisting and is copied back to the rule together with the other
        /// fields on OK.
        /// </summary>
        private System.Windows.Forms.CheckBox m_chkAppendToExisting;
        private System.Windows.Forms.Button m_btnSetValueList;
        /// <summary>
        /// Index 0 must always stay the key row. GetAttributeType, ValidateData and m_btnOk_Click
        /// all read the attribute ids from m_entries[0].
        /// </summary>
        private BindingList<MapAttributeEntry> m_entries = new BindingList<MapAttributeEntry>();

        /// <summary>
        /// The rule is changed only in m_btnOk_Click and m_btnSetValueList_Click. Cancel leaves the
        /// grid edits unsaved.
        /// </summary>
        public AFPMapAttributesEditor(AFPMapAttributes rule, QuadriModel model)
        {
            m_rule = rule;
            m_model = model;
            InitializeComponent();
            // Setting EditValue here raises EditValueChanged, which fills m_atSet and the
            // attribute lookup. This must run after InitializeComponent has wired that handler.
            LoadResultFeatureType();

            // Add the main rule as an entry
            m_entries.Add(new MapAttributeEntry((object)rule.SrcAttrId, MapAttributeOperator.None, rule.DstAttrId));

            // The rule's entries are added as copies, so grid edits reach the rule only on OK.
            foreach (MapAttributeEntry e in rule.Entries)
                m_entries.Add(new MapAttributeEntry(e.SrcValue, e.Operator, e.DstValue) { SrcValue1 = e.SrcValue1 });

            // AllowNew lets the grid's new-item row at the bottom append entries after the
            // existing ones, so the key row keeps index 0.
            m_entries.AllowNew = true;
            m_entries.AllowEdit = m_entries.AllowRemove = true;

            // Binding happens only after the key row and the entries are in the list, so the key
            // row lands at index 0.
            m_mappingTable.DataSource = m_entries;

            // Update dialog from input
            m_txtRuleDesc.Text = rule.Description;
            m_txtRuleName.Text = rule.Name;
            m_chkAppendToExisting.Checked = rule.AppendToExisting;
        }

        /// <summary>
        /// Binds the feature-type lookup to the model's feature types, showing Name and storing
        /// FeatureTypeId, then selects the rule's current feature type.
        /// </summary>
        private void LoadResultFeatureType()
        {
            var fTypes = FeatureUtils.LoadFeatureTypes(m_model);

            m_cbxResultFeatureType.Properties.DisplayMember = "Name";
            m_cbxResultFeatureType.Properties.ValueMember = "FeatureTypeId";

            // The display column is added without a count check because this method runs only
            // once, from the constructor.
            m_cbxResultFeatureType.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name") { AllowSort = DefaultBoolean.True, SortOrder = ColumnSortOrder.Ascending });
            m_cbxResultFeatureType.Properties.DataSource = fTypes;
            m_cbxResultFeatureType.EditValue = m_rule.FeatureTypeId;
        }

        /// <summary>
        /// The editor is chosen for each cell as it is shown, so cells follow the current key-row
        /// ids. For example, changing row 0's source attribute from a Date attribute to a Bool
        /// attribute switches every later source cell from m_dateEditor to m_boolEdit.
        /// </summary>
        private void OnCustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            // The new-item row and invalid handles keep the column's default editor.
            if (!m_mappingTableView.IsValidRowHandle(e.RowHandle) || m_mappingTableView.IsNewItemRow(e.RowHandle))
                return;

            // The data source index is used rather than the row handle, so the key row is found
            // even when the view reorders rows.
            if (m_mappingTableView.GetDataSourceRowIndex(e.RowHandle) == 0)
            {
                // This the "from/to" key transformation. Show a combo box with the list of available attributes.
                if (e.Column == m_opCol)
                    // Change edit for operator to remove content, set it will be replaced by text "from"
                    e.RepositoryItem = m_strEdit;
                else
                    e.RepositoryItem = m_atLookup;

                return;
            }

            // Value cells get an editor matching the attribute type picked in the key row. They
            // keep the default editor until a feature type is chosen.
            if (e.Column != m_opCol)
            {
                // Change edit mode depending on attribute type and column
                bool isSrc = (e.Column == m_srcCol || e.Column == m_srcCol1);
                // isSrc covers both source columns, so the Between upper bound gets the same
                // editor as the lower bound.
                QuadriAttributeType at = GetAttributeType(isSrc);
                if (at != null)
                    e.RepositoryItem = FindEditor(at, isSrc);
            }
        }

        /// <summary>
        /// Returns null until a feature type has been selected. An id is looked up in the current
        /// feature type's attribute set.
        /// </summary>
        private QuadriAttributeType GetAttributeType(bool isSrc)
        {
            if (m_atSet == null)
                return null;

            // Find and return the attribute type corresponding to this column (key is stored in row 0 in each column)
            var e = m_entries[0];
            // The key cells hold ids set through m_atLookup, whose ValueMember is Id, so the cast
            // expects a boxed int.
            var key = (isSrc) ? (int)e.SrcValue : (int)e.DstValue;

            // Find looks the type up by id, whereas OnRefFeatureTypeChanged walks the set by
            // position.
            var at = m_atSet.Find(key);
            return at;
        }

        private RepositoryItem FindEditor(QuadriAttributeType at, bool isSrc)
        {
            // For enums, return a combo box
            if (at.IsEnumAttribute)
            {
                // Source and destination each share one lookup across all rows. Its list is
                // rebuilt for the attribute in question on every call.
                RepositoryItemLookUpEdit edit = (isSrc) ? m_srcEnumEdit : m_dstEnumEdit;
                // Each legal value becomes a pair of its Id and its text, and the lookup stores
                // Key and shows Value. For example, legal values with ids 3 and 7 give two pairs,
                // and picking the second stores 7 in the cell.
                var src = new List<KeyValuePair<int, string>>();
                foreach (var e in at.LegalValues)
                    src.Add(new KeyValuePair<int, string>(e.Id, e.ToString()));

                edit.DataSource = src;
                edit.DisplayMember = "Value";
                edit.ValueMember = "Key";

                // The repository item is reused, so the display column is added only once.
                if (edit.Columns.Count == 0)
                    edit.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value")
                    {
                        AllowSort = DefaultBoolean.True,
                        SortOrder = ColumnSortOrder.Ascending
                    });

                return edit;
            }

            // Non-enum types map to fixed editors. Any value type not listed here falls back to
            // the text editor m_strEdit.
            switch (at.ValueType)
            {
                case QuadriAttributeValueType.Date:
                    return m_dateEditor;

                case QuadriAttributeValueType.Time:
                    return m_timeEdit;

                // Timestamp cells use the month-day-year format with seconds that
                // InitializeComponent sets on m_dateTimeEdit.
                case QuadriAttributeValueType.Timestamp:
                    return m_dateTimeEdit;

                case QuadriAttributeValueType.Bool:
                    return m_boolEdit;

                default:
                    return m_strEdit;
            }
        }

        /// <summary>
        /// Runs from EditValueChanged of the feature-type lookup, including the first set in
        /// LoadResultFeatureType. It rebinds the attribute list but leaves the key-row ids and
        /// entries as they are, so ids picked under an earlier feature type are then looked up in
        /// the new set.
        /// </summary>
        private void OnRefFeatureTypeChanged(object sender, EventArgs e)
        {
            // Update the list of available attributes
            if (m_cbxResultFeatureType.EditValue == null)
                return;

            // Fetch the feature type
            var fTypeKey = (int)m_cbxResultFeatureType.EditValue;
            // Every id offered by the lookup comes from the loaded feature types, so a miss is not
            // expected.
            if (!m_model.Project.FeatureTypes.TryGetValue(fTypeKey, out var fType))
            {
                Debug.Assert(false);
                return;
            }

            // From here on, GetAttributeType resolves key-row ids against this feature type's
            // attributes.
            m_atSet = fType.AttributeTypes;
            var count = m_atSet.Count;

            // Store all possible legal attributes. Remove attributes of not supported types
            var legalAttributes = new List<QuadriAttributeType>();
            for (int i = 0; i < count; i++)
            {
                var at = m_atSet[i];
                var atType = at.ValueType;
                // Value lists are offered only when they are name/value lists. Link, geometry and
                // image attributes are never offered.
                if (atType == QuadriAttributeValueType.ValueList && Utils.IsAttributeNameValueList(at.Id))
                    legalAttributes.Add(at);

                // This test is separate from the one above. A name/value value list is added there
                // and skipped here, a Date attribute passes this test, and a Geometry attribute
                // passes neither.
                if (atType != QuadriAttributeValueType.ValueList && atType != QuadriAttributeValueType.Link
                                                                 && atType != QuadriAttributeValueType.Geometry &&
                                                                 atType != QuadriAttributeValueType.Image)
                {
                    legalAttributes.Add(at);
                }
            }

            m_atLookup.DisplayMember = "Name";
            m_atLookup.ValueMember = "Id";

            // This runs on every feature type change, so the column is added only on the first
            // call.
            if (m_atLookup.Columns.Count == 0)
                m_atLookup.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name")
                {
                    AllowSort = DefaultBoolean.True,
                    SortOrder = ColumnSortOrder.Ascending
                });

            // Replaces the previous feature type's list on every change.
            m_atLookup.DataSource = legalAttributes;
        }

        /// <summary>
        /// Uses the data source index, like OnCustomRowCellEdit, so the grey follows the key row
        /// wherever the view places it.
        /// </summary>
        private void OnRowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            if (m_mappingTableView.GetDataSourceRowIndex(e.RowHandle) == 0)
            {
                e.Appearance.BackColor = Color.LightGray;
                // Setting BackColor2 equal to BackColor keeps the key row a flat grey.
                e.Appearance.BackColor2 = e.Appearance.BackColor;
            }
        }

        /// <summary>
        /// ListSourceRowIndex is the data source index, so index 0 here is the same key row the
        /// other handlers test for.
        /// </summary>
        private void OnCustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            // On the key row the operator and second source cells show labels instead of values.
            if (e.ListSourceRowIndex == 0)
            {
                if (e.Column == m_opCol)
                {
                    // For the "none" operator, replace "none" with "from"
                    if (Convert.ToInt32(e.Value) < 0)
                        e.DisplayText = Resources.Operator;
                }
                else if (e.Column == m_srcCol1)
                {
                    // OnShowingEditor keeps this cell closed to editing on the key row, so it
                    // shows a caption instead of a value.
                    e.DisplayText = Resources.Source1Caption;
                }
            }
        }

        /// <summary>
        /// Works from the focused row and column, since the editor opens for the focused cell.
        /// </summary>
        private void OnShowingEditor(object sender, CancelEventArgs e)
        {
            if (m_mappingTableView.GetDataSourceRowIndex(m_mappingTableView.FocusedRowHandle) == 0)
            {
                // This the "from/to" key transformation. Do not allow changing "operator" column
                if (m_mappingTableView.FocusedColumn == m_opCol || m_mappingTableView.FocusedColumn == m_srcCol1)
                    e.Cancel = true;
            }
            else
            {
                // The second source value is the upper bound of a range, so it can be edited only
                // for Between.
                if (m_mappingTableView.FocusedColumn == m_srcCol1)
                {
                    var r = (MapAttributeEntry)m_mappingTableView.GetFocusedRow();
                    // A row whose operator is IsNull gets no upper-bound editor. Switching that
                    // row to Between makes the cell editable on the next attempt.
                    e.Cancel = (r == null || r.Operator != MapAttributeOperator.Between);
                }
            }
        }

        /// <summary>
        /// Stops at the first problem, shows a message and, for condition rows, focuses the
        /// offending cell. The key row is checked first, then each condition row in list order,
        /// testing destination, then source, then upper bound.
        /// </summary>
        private bool ValidateData()
        {
            // Invalid attributes?
            var keys = m_entries[0];
            // In the key row, a null or zero id means no attribute was picked.
            if (keys.SrcValue == null || (int)keys.SrcValue == 0)
            {
                VnMessageBox.Show(Resources.InvalidSrcAttribute, Resources.Error);
                return false;
            }

            if (keys.DstValue == null || (int)keys.DstValue == 0)
            {
                VnMessageBox.Show(Resources.InvalidDstAttribute, Resources.Error);
                return false;
            }

            // Starts at 1 because row 0 holds attribute ids, not values.
            for (int i = 1; i < m_entries.Count; i++)
            {
                MapAttributeEntry e = m_entries[i];
                if (e.DstValue == null)
                {
                    VnMessageBox.Show(Resources.DstValueMustBeSet, Resources.Error);
                    m_mappingTableView.FocusedColumn = m_dstCol;
                    // The list index is mapped to a row handle so the offending cell gets the
                    // focus.
                    m_mappingTableView.FocusedRowHandle = m_mappingTableView.GetRowHandle(i);
                    return false;
                }

                // IsNull and IsNotNull test only for presence, so they need no source value.
                if ((e.Operator != MapAttributeOperator.IsNotNull && e.Operator != MapAttributeOperator.IsNull)
                     && e.SrcValue == null)
                {
                    VnMessageBox.Show(Resources.SourceValueMustBeSet, Resources.Error);
                    m_mappingTableView.FocusedColumn = m_srcCol;
                    m_mappingTableView.FocusedRowHandle = m_mappingTableView.GetRowHandle(i);
                    return false;
                }

                // Only Between needs an upper bound. For other operators SrcValue1 is not checked
                // and is saved as it stands.
                if (e.Operator == MapAttributeOperator.Between && e.SrcValue1 == null)
                {
                    VnMessageBox.Show(Resources.Source1ValueMustBeSet, Resources.Error);
                    m_mappingTableView.FocusedColumn = m_srcCol1;
                    m_mappingTableView.FocusedRowHandle = m_mappingTableView.GetRowHandle(i);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// m_btnOk is the AcceptButton and has no preset DialogResult, so both Enter and a click
        /// land here, and the form stays open after any failed check.
        /// </summary>
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // The name is checked before the grid, so an empty name is reported first.
            if (string.IsNullOrWhiteSpace(m_txtRuleName.Text))
            {
                Utils.InformError(Resources.APFUI_InvalidName, m_txtRuleName);
                return;
            }

            if (!ValidateData())
                return;

            // The rule is written only after every check has passed. A failed check leaves it
            // unchanged.
            var keys = m_entries[0];
            // The key row's ids become the rule's source and destination attribute ids, which is
            // why ValidateData rejects a null or zero id first.
            m_rule.SrcAttrId = (int)keys.SrcValue;
            m_rule.DstAttrId = (int)keys.DstValue;
            m_rule.FeatureTypeId = (int)m_cbxResultFeatureType.EditValue;
            m_rule.Description = m_txtRuleDesc.Text;
            m_rule.Name = m_txtRuleName.Text;
            m_rule.AppendToExisting = m_chkAppendToExisting.Checked;

            // Clearing and then re-adding keeps the saved order equal to the grid order, without
            // the key row.
            m_rule.Entries.Clear();
            // The grid's own entry objects are added, not copies, so after OK the rule and
            // m_entries share them.
            for (int i = 1; i < m_entries.Count; i++)
                m_rule.Entries.Add(m_entries[i]);

            // Setting DialogResult closes the modal form.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Reads Operator from the row being deleted. The key row is built with
        /// MapAttributeOperator.None, and this negative-value test is what cancels its removal
        /// while condition rows are deleted normally.
        /// </summary>
        private void OnRowDeleting(object sender, RowDeletingEventArgs e)
        {
            // Row "From/To" cannot be deleted.
            if ((int)((MapAttributeEntry)e.Row).Operator < 0)
                e.Cancel = true;
        }

        /// <summary>
        /// Runs when an edited value is committed. The event args are passed to
        /// Utils.ValidateAttributeValue so the result of the check goes back to the grid.
        /// </summary>
        private void OnValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // Validate data according to the column
            var column = m_mappingTableView.FocusedColumn;
            // Values are checked against the attribute type of the focused column's side. The
            // operator column and the key row, whose cells hold attribute ids, are not checked.
            if (column != m_opCol && m_mappingTableView.GetDataSourceRowIndex(m_mappingTableView.FocusedRowHandle) != 0)
            {
                bool isSrc = (column == m_srcCol || column == m_srcCol1);
                QuadriAttributeType at = GetAttributeType(isSrc);
                if (at != null)
                    Utils.ValidateAttributeValue(at, e);
            }
        }

        private void m_btnSetValueList_Click(object sender, EventArgs e)
        {
            // Name/value pair form is invoked only if value list = Attr_NameValuePair
            var column = m_mappingTableView.FocusedColumn;
            // The second source column is excluded. Only the source or destination column of the
            // key attributes can open the form.
            if (column != m_opCol && column != m_srcCol1)
            {
                // Here isSrc is true only for m_srcCol, because m_srcCol1 was excluded above. The
                // destination column gives false.
                bool isSrc = (column == m_srcCol);
                QuadriAttributeType at = GetAttributeType(isSrc);
                // Nothing happens when no feature type is chosen, the key id is not in m_atSet, or
                // the attribute is not a name/value list.
                if (at != null && Utils.IsAttributeNameValueList(at.Id))
                {
                    // Show form, passing current name/value pair
                    var dlg = new AFPSetNameValueAttributeForm();
                    // The current pair and value type are passed in, so the form opens showing
                    // them.
                    if (isSrc)
                    {
                        dlg.NameValuePair = m_rule.SrcNameGenericAttr;
                        dlg.ValueType = m_rule.SrcValueTypeGenericAttr;
                    }
                    else
                    {
                        dlg.NameValuePair = m_rule.DstNameGenericAttr;
                        dlg.ValueType = m_rule.DstValueTypeGenericAttr;
                    }

                    // The name/value details are written to the rule right away. The grid entries,
                    // by contrast, are copied only on OK.
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // If the form is cancelled, the rule's pair and value type for that side
                        // stay as they were.
                        string nameValue = dlg.NameValuePair;
                        QuadriAttributeValueType atType = dlg.ValueType;
                        if (isSrc)
                        {
                            m_rule.SrcNameGenericAttr = nameValue;
                            m_rule.SrcValueTypeGenericAttr = atType;
                        }
                        else
                        {
                            m_rule.DstNameGenericAttr = nameValue;
                            m_rule.DstValueTypeGenericAttr = atType;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer container only when called through Dispose rather than from a
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with resource-driven layout and wires every grid and button handler.
        /// m_btnCancel carries DialogResult.Cancel and is the CancelButton, so Escape or Cancel
        /// closes the form without running m_btnOk_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFPMapAttributesEditor));
            this.m_cbxResultFeatureType = new DevExpress.XtraEditors.LookUpEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_chkAppendToExisting = new System.Windows.Forms.CheckBox();
            this.m_mappingTable = new DevExpress.XtraGrid.GridControl();
            this.m_mappingTableView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_srcCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_opCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_srcCol1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_dstCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_atLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_strEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.m_numberEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.m_srcEnumEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_dstEnumEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_dateEditor = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.m_timeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit();
            this.m_dateTimeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.m_boolEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtRuleName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtRuleDesc = new System.Windows.Forms.TextBox();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnSetValueList = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_cbxResultFeatureType.Properties)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_mappingTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_mappingTableView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_atLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_strEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numberEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_srcEnumEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dstEnumEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEditor.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateTimeEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateTimeEdit.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_boolEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // m_cbxResultFeatureType
            // 
            resources.ApplyResources(this.m_cbxResultFeatureType, "m_cbxResultFeatureType");
            this.m_cbxResultFeatureType.Name = "m_cbxResultFeatureType";
            this.m_cbxResultFeatureType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_cbxResultFeatureType.Properties.Buttons"))))});
            this.m_cbxResultFeatureType.EditValueChanged += new System.EventHandler(this.OnRefFeatureTypeChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.m_chkAppendToExisting);
            this.panel1.Controls.Add(this.m_mappingTable);
            this.panel1.Controls.Add(this.m_cbxResultFeatureType);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.m_txtRuleName);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.m_txtRuleDesc);
            this.panel1.Name = "panel1";
            // 
            // m_chkAppendToExisting
            // 
            resources.ApplyResources(this.m_chkAppendToExisting, "m_chkAppendToExisting");
            this.m_chkAppendToExisting.Name = "m_chkAppendToExisting";
            this.m_chkAppendToExisting.UseVisualStyleBackColor = true;
            // 
            // m_mappingTable
            // 
            resources.ApplyResources(this.m_mappingTable, "m_mappingTable");
            this.m_mappingTable.MainView = this.m_mappingTableView;
            this.m_mappingTable.Name = "m_mappingTable";
            this.m_mappingTable.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_atLookup,
            this.m_strEdit,
            this.m_numberEdit,
            this.m_srcEnumEdit,
            this.m_dstEnumEdit,
            this.m_dateEditor,
            this.m_timeEdit,
            this.m_dateTimeEdit,
            this.m_boolEdit});
            this.m_mappingTable.UseEmbeddedNavigator = true;
            this.m_mappingTable.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_mappingTableView});
            // 
            // m_mappingTableView
            // 
            this.m_mappingTableView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_srcCol,
            this.m_opCol,
            this.m_srcCol1,
            this.m_dstCol});
            this.m_mappingTableView.GridControl = this.m_mappingTable;
            this.m_mappingTableView.Name = "m_mappingTableView";
            this.m_mappingTableView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
            this.m_mappingTableView.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
            this.m_mappingTableView.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
            this.m_mappingTableView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.m_mappingTableView.OptionsView.ShowColumnHeaders = false;
            this.m_mappingTableView.OptionsView.ShowGroupPanel = false;
            this.m_mappingTableView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnRowStyle);
            this.m_mappingTableView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.OnCustomRowCellEdit);
            this.m_mappingTableView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnShowingEditor);
            this.m_mappingTableView.RowDeleting += new DevExpress.Data.RowDeletingEventHandler(this.OnRowDeleting);
            this.m_mappingTableView.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.OnCustomColumnDisplayText);
            this.m_mappingTableView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.OnValidatingEditor);
            // 
            // m_srcCol
            // 
            resources.ApplyResources(this.m_srcCol, "m_srcCol");
            this.m_srcCol.FieldName = "SrcValue";
            this.m_srcCol.Name = "m_srcCol";
            // 
            // m_opCol
            // 
            resources.ApplyResources(this.m_opCol, "m_opCol");
            this.m_opCol.FieldName = "Operator";
            this.m_opCol.Name = "m_opCol";
            // 
            // m_srcCol1
            // 
            resources.ApplyResources(this.m_srcCol1, "m_srcCol1");
            this.m_srcCol1.FieldName = "SrcValue1";
            this.m_srcCol1.Name = "m_srcCol1";
            // 
            // m_dstCol
            // 
            resources.ApplyResources(this.m_dstCol, "m_dstCol");
            this.m_dstCol.FieldName = "DstValue";
            this.m_dstCol.Name = "m_dstCol";
            // 
            // m_atLookup
            // 
            resources.ApplyResources(this.m_atLookup, "m_atLookup");
            this.m_atLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_atLookup.Buttons"))))});
            this.m_atLookup.Name = "m_atLookup";
            // 
            // m_strEdit
            // 
            resources.ApplyResources(this.m_strEdit, "m_strEdit");
            this.m_strEdit.Name = "m_strEdit";
            // 
            // m_numberEdit
            // 
            resources.ApplyResources(this.m_numberEdit, "m_numberEdit");
            this.m_numberEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_numberEdit.Buttons"))))});
            this.m_numberEdit.Name = "m_numberEdit";
            // 
            // m_srcEnumEdit
            // 
            resources.ApplyResources(this.m_srcEnumEdit, "m_srcEnumEdit");
            this.m_srcEnumEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_srcEnumEdit.Buttons"))))});
            this.m_srcEnumEdit.Name = "m_srcEnumEdit";
            // 
            // m_dstEnumEdit
            // 
            resources.ApplyResources(this.m_dstEnumEdit, "m_dstEnumEdit");
            this.m_dstEnumEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_dstEnumEdit.Buttons"))))});
            this.m_dstEnumEdit.Name = "m_dstEnumEdit";
            // 
            // m_dateEditor
            // 
            resources.ApplyResources(this.m_dateEditor, "m_dateEditor");
            this.m_dateEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_dateEditor.Buttons"))))});
            this.m_dateEditor.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_dateEditor.CalendarTimeProperties.Buttons"))))});
            this.m_dateEditor.Name = "m_dateEditor";
            // 
            // m_timeEdit
            // 
            resources.ApplyResources(this.m_timeEdit, "m_timeEdit");
            this.m_timeEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_timeEdit.Buttons"))))});
            this.m_timeEdit.Name = "m_timeEdit";
            // 
            // m_dateTimeEdit
            // 
            resources.ApplyResources(this.m_dateTimeEdit, "m_dateTimeEdit");
            this.m_dateTimeEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_dateTimeEdit.Buttons"))))});
            this.m_dateTimeEdit.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_dateTimeEdit.CalendarTimeProperties.Buttons"))))});
            this.m_dateTimeEdit.DisplayFormat.FormatString = "MM-dd-yyyy HH:mm:ss";
            this.m_dateTimeEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.m_dateTimeEdit.EditFormat.FormatString = "MM-dd-yyyy HH:mm:ss";
            this.m_dateTimeEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.m_dateTimeEdit.Mask.EditMask = resources.GetString("m_dateTimeEdit.Mask.EditMask");
            this.m_dateTimeEdit.Name = "m_dateTimeEdit";
            // 
            // m_boolEdit
            // 
            resources.ApplyResources(this.m_boolEdit, "m_boolEdit");
            this.m_boolEdit.Name = "m_boolEdit";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_txtRuleName
            // 
            resources.ApplyResources(this.m_txtRuleName, "m_txtRuleName");
            this.m_txtRuleName.Name = "m_txtRuleName";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_txtRuleDesc
            // 
            resources.ApplyResources(this.m_txtRuleDesc, "m_txtRuleDesc");
            this.m_txtRuleDesc.Name = "m_txtRuleDesc";
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnOk
            // 
            resources.ApplyResources(this.m_btnOk, "m_btnOk");
            this.m_btnOk.BackColor = System.Drawing.SystemColors.HotTrack;
            this.m_btnOk.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.UseVisualStyleBackColor = false;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_btnSetValueList
            // 
            resources.ApplyResources(this.m_btnSetValueList, "m_btnSetValueList");
            this.m_btnSetValueList.Name = "m_btnSetValueList";
            this.m_btnSetValueList.UseVisualStyleBackColor = true;
            this.m_btnSetValueList.Click += new System.EventHandler(this.m_btnSetValueList_Click);
            // 
            // AFPMapAttributesEditor
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_btnSetValueList);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AFPMapAttributesEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.m_cbxResultFeatureType.Properties)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_mappingTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_mappingTableView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_atLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_strEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numberEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_srcEnumEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dstEnumEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEditor.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateTimeEdit.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateTimeEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_boolEdit)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
