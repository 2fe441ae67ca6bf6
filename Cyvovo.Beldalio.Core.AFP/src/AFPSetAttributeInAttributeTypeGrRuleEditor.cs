/*
 * Modal WinForms dialog for editing a rule that writes fixed values into attributes of one
 * attribute type group. The constructor copies the rule's name, description and group id into the
 * form. On load, the group lookup is filled, the allowed attribute types are listed, and one grid
 * row is built for each stored attribute rule. Changing a row's type rebuilds that row's cells,
 * and changing the group clears every row. OK validates the input, then UpdateData rebuilds the
 * rule's attribute list from the grid. The m_bUpdating flag keeps change handlers from reacting to
 * values that the code sets itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Beldalio.Core.Network;
using Beldalio.Core.QuadriModel;
using Cyvovo.Core.UI;

namespace Cyvovo.Beldalio.Core.AFP
{
    public partial class AFPSetAttributeInAttributeTypeGrRuleEditor : Form
    {
        #region Fields

        private QuadriModel m_Model;
        private Boolean m_bCreatableFeaturesOnly;
        /// <summary>
        /// Set while code fills controls, so that OnAttrGrpChanged and
        /// AttributeGrid_CellValueChanged return at once instead of treating those changes as user
        /// edits.
        /// </summary>
        private bool m_bUpdating;
        /// <summary>
        /// Group id the grid rows currently belong to, -1 when the rule has none; OnAttrGrpChanged
        /// puts the lookup back to this id when the user declines a group change.
        /// </summary>
        private int m_AttributeTypeGroupId = -1;
        private string m_Query;
        /// <summary>
        /// Rule being edited; its name, description, group id and attribute rules are changed in
        /// place by m_btnOk_Click and UpdateData.
        /// </summary>
        private AFPSetAttributeInAttributeTypeGrRule m_Rule;
        #endregion

        #region Constructors && Destructors
        /// <summary>
        /// needFilter is not read by the constructor; the rule's fields are copied into the form
        /// before the Load event fills the lookup and grid.
        /// </summary>
        public AFPSetAttributeInAttributeTypeGrRuleEditor(QuadriModel model, AFPSetAttributeInAttributeTypeGrRule rule, bool needFilter = false)
        {
            InitializeComponent();
            m_Rule = rule;
            m_Model = model;
            m_txtRuleName.Text = m_Rule.Name;
            m_txtRuleDesc.Text = m_Rule.Description;
            m_AttributeTypeGroupId = m_Rule.AttributeTypeGroupId;
            m_Query = m_Rule.QueryString;
            if (m_AttributeTypeGroupId != -1)
            {
                m_btnAdd.Enabled = true;
                m_btnRemove.Enabled = true;
            }
            else
            {
                m_btnAdd.Enabled = true;
                m_btnRemove.Enabled = true;
            }

            // DataError gets an empty handler, which keeps the grid from showing its default error
            // dialog when a cell value does not fit the cell.
            m_dgvAttributeType.DataError += AttributeGrid_DataError;
            m_dgvAttributeType.CellValueChanged += AttributeGrid_CellValueChanged;
            m_dgvAttributeType.CurrentCellDirtyStateChanged += AttributeGrid_CurrentCellDirtyStateChanged;
            // Type combo cells hold the attribute type object itself: ValueMember "Object" makes
            // the selected value the proxy's wrapped type, which FormatRow assigns and
            // SafeGetObject reads back.
            AttributeTypeColumn.CellTemplate = new DataGridViewComboBoxCell
            {
                ValueType = typeof(UIProxyItem<QuadriAttributeType>),
                DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox,
                DisplayStyleForCurrentCellOnly = true,
                ReadOnly = false,
                Value = null,
                DisplayMember = "Name",
                ValueMember = "Object"
            };
            // A read-only rule can still be viewed, but with OK disabled nothing is written back
            // to it.
            m_btnOk.Enabled = !m_Rule.IsReadOnly;
        }
        /// <summary>
        /// Order matters: the lookup must hold the rule's group before ShowAttributeRules reads
        /// EditValue to find that group.
        /// </summary>
        private void AFPSetAttributeInAttributeTypeGroupRuleEditor_Load(object sender, EventArgs e)
        {
            LoadResultFeatureType();
            ShowAttributeRules();
        }

        #endregion

        #region "IUIPage"

        /// <summary>
        /// Offers only groups whose attribute type set is alive and not empty, sorted by name;
        /// ValueMember "ID" makes EditValue the group's integer id, which later code casts to int.
        /// </summary>
        private void LoadResultFeatureType()
        {
            m_bUpdating = true;
            List<QuadriAttributeTypeGroup> attrTypeGr = new List<QuadriAttributeTypeGroup>();
            foreach (QuadriAttributeTypeGroup item in m_Model.Project.AttributeTypeGroups.OrderBy(t => t.Name))
            {
                if (item.AttributeTypes.IsAlive && item.AttributeTypes.Count > 0)
                {
                    attrTypeGr.Add(item);
                }
            }
            m_cbxResultAttTypeGr.Properties.DisplayMember = "Name";
            m_cbxResultAttTypeGr.Properties.ValueMember = "ID";
            m_cbxResultAttTypeGr.Properties.ShowHeader = false;
            // The Name column is added only when none exists, so calling this again does not add a
            // second column.
            if (m_cbxResultAttTypeGr.Properties.Columns.Count == 0)
            {
                m_cbxResultAttTypeGr.Properties.Columns.Add(
                  new LookUpColumnInfo("Name")
                  {
                      AllowSort = DevExpress.Utils.DefaultBoolean.True,
                      SortOrder = DevExpress.Data.ColumnSortOrder.Ascending
                  });
            }
            m_cbxResultAttTypeGr.Properties.DataSource = attrTypeGr;
            // Runs under m_bUpdating, so selecting the rule's stored group does not reach
            // OnAttrGrpChanged and its confirm prompt.
            m_cbxResultAttTypeGr.EditValue = m_AttributeTypeGroupId;
            m_bUpdating = false;
        }

        /// <summary>
        /// Does nothing unless the rule is an AFPSetValueOnAttributesRule and the lookup's id
        /// resolves to a group; otherwise the grid stays as the designer left it.
        /// </summary>
        private void ShowAttributeRules()
        {
            AFPSetValueOnAttributesRule rule = m_Rule as AFPSetValueOnAttributesRule;
            if (rule == null)
            {
                return;
            }
            QuadriAttributeTypeGroup attrGrp = null;
            // EditValue is cast to int because the lookup's ValueMember is the group's ID.
            if (m_cbxResultAttTypeGr.EditValue != null && !m_Model.Project.AttributeTypeGroups.TryGetGroup((int)m_cbxResultAttTypeGr.EditValue, out attrGrp))
            {
                attrGrp = null;
            }

            if (attrGrp == null)
            {
                return;
            }
            m_dgvAttributeType.Rows.Clear();
            AttributeTypeColumn.Items.Clear();
            m_dgvAttributeType.Enabled = true;
            QuadriAttributeTypeSet attrTypeSet = attrGrp.AttributeTypes;
            // Only writable float, int, text, short text and enum types go into the type column's
            // list; OnAttrGrpChanged applies the same filter.
            foreach (UIProxyItem<QuadriAttributeType> quadriAttrTypeObj in DataUtils.FromSet(attrTypeSet))
            {
                QuadriAttributeType attrType = quadriAttrTypeObj.Object;
                if (!attrType.IsReadOnly)
                {
                    if (attrType.ValueType == QuadriAttributeValueType.AttrFloat || attrType.ValueType == QuadriAttributeValueType.AttrInt ||
                        attrType.ValueType == QuadriAttributeValueType.AttrText || attrType.ValueType == QuadriAttributeValueType.AttrShortText ||
                        attrType.ValueType == QuadriAttributeValueType.AttrEnum)
                        AttributeTypeColumn.Items.Add(quadriAttrTypeObj);
                }
            }

            foreach (AFPCreateFeatureAttributeRule rulex in rule.AttributeRules)
            {
                int index = m_dgvAttributeType.Rows.Add();
                DataGridViewRow row = m_dgvAttributeType.Rows[index];
                // Find looks the type up in the whole group set, not the filtered list, so a
                // stored rule may show a type the list does not offer; a missing type gives null
                // and a read-only empty value cell.
                FormatRow(row, attrTypeSet.Find(rulex.TypeId), rulex);
            }
        }
        /// <summary>
        /// Rebuilds one row from a type and an attribute rule: sets the type cell, the type label
        /// and a value cell suited to the type, then colours cells and stores the rule in row.Tag.
        /// </summary>
        private void FormatRow(DataGridViewRow row, QuadriAttributeType quadriAttrType, AFPCreateFeatureAttributeRule attrRule)
        {
            // The flag stops the type-cell assignment below from re-entering this method through
            // AttributeGrid_CellValueChanged.
            m_bUpdating = true;
            if (quadriAttrType != null)
            {
                row.Cells[this.AttributeTypeColumn.Index].Value = quadriAttrType;
            }
            else
            {
                row.Cells[this.AttributeTypeColumn.Index].Value = null;
            }
            //currently attribute value types are String, Enumeration, Int, Float. attribute value can be  edited. so no need to add attributType to the rule
            FormatTypeCell(row.Cells[this.AttributValueTypeColumn.Index], quadriAttrType);
            FormatValueCell(row.Cells[this.AttributeValueColumn.Index], quadriAttrType, attrRule.Value);


            for (int i = 0; i < row.Cells.Count; i++)
            {
                // Read-only cells show grey: the type label column always, and the value cell
                // while the row has no type.
                row.Cells[i].Style.BackColor = row.Cells[i].ReadOnly ? Color.Gray : Color.White;
            }
            // The Tag rule supplies the old value when the row's type changes later; UpdateData
            // does not read the Tag and builds new rules instead.
            row.Tag = attrRule;
            m_bUpdating = false;
        }
        /// <summary>
        /// Maps the value type to a localized label; a null type or a type with no case below
        /// leaves the cell empty.
        /// </summary>
        private void FormatTypeCell(DataGridViewCell cell, QuadriAttributeType attType)
        {
            string value = "";
            if (attType != null)
            {
                switch (attType.ValueType)
                {
                    case QuadriAttributeValueType.AttrFloat:
                        value = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_AttributeType_Double;
                        break;
                    case QuadriAttributeValueType.AttrInt:
                        value = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_AttributeType_Int;
                        break;
                    case QuadriAttributeValueType.AttrText:
                    case QuadriAttributeValueType.AttrShortText:
                        value = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_AttributeType_String;
                        break;
                    // Time and date types are not offered in the type list, but a stored rule
                    // whose type is found in the group set can still show these labels.
                    case QuadriAttributeValueType.AttrTime:
                        value = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_AttributeType_Time;
                        break;
                    case QuadriAttributeValueType.AttrDate:
                        value = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_AttributeType_Date;
                        break;
                    case QuadriAttributeValueType.AttrDateTime:
                        value = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_AttributeType_DateTime;
                        break;
                    case QuadriAttributeValueType.AttrEnum:
                        value = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_AttributeType_Enum;
                        break;
                }
            }
            cell.Value = value;
        }
        /// <summary>
        /// Replaces the value cell with a new cell of the kind the type needs, since a text cell
        /// cannot turn into a combo cell; the stored string is shown again where it still fits.
        /// </summary>
        private void FormatValueCell(DataGridViewCell cell, QuadriAttributeType attType, string value)
        {
            if (attType == null)
            {
                DataGridViewTextBoxCell valueCell = new DataGridViewTextBoxCell();
                // The new cell is put into the grid before its properties are set, taking the
                // place of the cell passed in.
                m_dgvAttributeType[cell.ColumnIndex, cell.RowIndex] = valueCell;
                valueCell.Value = "";
                valueCell.ReadOnly = true;
            }
            else if (attType.IsEnumAttribute)
            {
                DataGridViewComboBoxCell valueCell = new DataGridViewComboBoxCell
                {
                    ValueType = typeof(UIProxyItem<QuadriEnumValue>),
                    DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox,
                    DisplayStyleForCurrentCellOnly = true,
                    ReadOnly = false,
                    Value = null,
                    DisplayMember = "Name",
                    ValueMember = "Object"
                };
                m_dgvAttributeType[cell.ColumnIndex, cell.RowIndex] = valueCell;

                foreach (QuadriEnumValue enumVal in attType.LegalValues)
                {
                    UIProxyItem<QuadriEnumValue> enumValObj = new UIProxyItem<QuadriEnumValue>(enumVal, enumVal.ToString());
                    valueCell.Items.Add(enumValObj);
                    // Stored enum values are the value's Id as a string, as UpdateData writes
                    // them; for example a stored "3" selects the legal value whose Id is 3.
                    if (enumVal.Id.ToString() == value) valueCell.Value = enumValObj.Object;
                }
                valueCell.ReadOnly = false;

            }
            else
            {
                DataGridViewTextBoxCell valueCell = new DataGridViewTextBoxCell();
                m_dgvAttributeType[cell.ColumnIndex, cell.RowIndex] = valueCell;
                valueCell.ReadOnly = false;
                switch (attType.ValueType)
                {
                    case QuadriAttributeValueType.AttrInt:
                        valueCell.ValueType = typeof(int);
                        int intValue;
                        // A stored value that does not parse is cleared; for example "4.5" is kept
                        // for a float type but becomes empty for an int type, using
                        // current-culture parsing.
                        if (!int.TryParse(value, out intValue))
                            value = "";
                        break;
                    case QuadriAttributeValueType.AttrFloat:
                        valueCell.ValueType = typeof(double);
                        double doubleValue;
                        if (!double.TryParse(value, out doubleValue))
                            value = "";
                        break;
                    case QuadriAttributeValueType.AttrText:
                    case QuadriAttributeValueType.AttrShortText:
                        cell.ValueType = typeof(string);
                        break;
                }
                // Types with no case here, such as dates, keep the stored string unchanged in a
                // text cell.
                valueCell.Value = value;

            }
        }

        /// <summary>
        /// Checks name, then group, then attribute rows, showing an error next to the control at
        /// fault for each; the dialog closes with OK only when all three pass.
        /// </summary>
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(m_txtRuleName.Text))
            {
                Utils.InformError(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.APFUI_InvalidName, m_txtRuleName);
                return;
            }
            if (m_cbxResultAttTypeGr.EditValue == null)
            {
                Utils.InformError(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_InvalidOutputFeatureType, m_cbxResultAttTypeGr);
                return;
            }

            // Name and description are written to the rule before the row check, so they stay
            // written even when the check below returns.
            m_Rule.Name = m_txtRuleName.Text;
            m_Rule.Description = m_txtRuleDesc.Text;

            UpdateData();
            // Rows without a type or a value are skipped by UpdateData, so a grid whose rows are
            // all incomplete counts as empty here.
            if (m_Rule.AttributeRules.Count == 0)
            {
                Utils.InformError(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_InvalidInput, m_btnAdd);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// A new row starts with no type and an empty rule, so its value cell is read-only until a
        /// type is chosen.
        /// </summary>
        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            int index = m_dgvAttributeType.Rows.Add();
            DataGridViewRow row = m_dgvAttributeType.Rows[index];

            AFPCreateFeatureAttributeRule attrRule = new AFPCreateFeatureAttributeRule();
            FormatRow(row, null, attrRule);
        }

        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            // Acts only when exactly one row is selected; with none or several selected, nothing
            // is removed.
            if (m_dgvAttributeType.SelectedRows == null || m_dgvAttributeType.SelectedRows.Count != 1)
                return;
            m_dgvAttributeType.Rows.RemoveAt(m_dgvAttributeType.SelectedRows[0].Index);
        }
        #endregion

        #region Attribute Grid
        /// <summary>
        /// Commits a combo selection at once, so CellValueChanged fires when a type is picked
        /// instead of when the cell is left.
        /// </summary>
        void AttributeGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (m_dgvAttributeType.IsCurrentCellDirty)
            {
                m_dgvAttributeType.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Only the type column triggers a rebuild; value-column edits stay in the cells until
        /// UpdateData reads them.
        /// </summary>
        void AttributeGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_bUpdating)
            {
                return;
            }
            if (e.ColumnIndex == this.AttributeTypeColumn.Index)
            {
                DataGridViewRow row = m_dgvAttributeType.Rows[e.RowIndex];

                QuadriAttributeType attrType = UIProxyItem<QuadriAttributeType>.SafeGetObject(row.Cells[this.AttributeTypeColumn.Index].Value);

                // The row's old rule is passed along, so its value is tried again under the new
                // type by FormatValueCell.
                FormatRow(row, attrType, row.Tag as AFPCreateFeatureAttributeRule);
            }
        }

        void AttributeGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
        #endregion

        #region LogicRuleUI

        /// <summary>
        /// Rebuilds the rule's attribute list from the grid rows in order; if the lookup's id
        /// resolves to no group, the method returns and the rule is left as it was.
        /// </summary>
        public void UpdateData()
        {
            QuadriAttributeTypeGroup attGrp = null;
            if (m_cbxResultAttTypeGr.EditValue != null && !m_Model.Project.AttributeTypeGroups.TryGetGroup((int)m_cbxResultAttTypeGr.EditValue, out attGrp))
            {
                attGrp = null;
            }

            if (attGrp == null)
            {
                return;
            }

            m_Rule.AttributeTypeGroupId = attGrp.ID;
            // Existing attribute rules are dropped first, so rows removed from the grid do not
            // survive in the rule.
            m_Rule.AttributeRules.Clear();

            for (int i = 0; i < m_dgvAttributeType.RowCount; i++)
            {
                DataGridViewRow row = m_dgvAttributeType.Rows[i];

                AFPCreateFeatureAttributeRule attrRule = new AFPCreateFeatureAttributeRule();

                QuadriAttributeType attrType = UIProxyItem<QuadriAttributeType>.SafeGetObject(row.Cells[this.AttributeTypeColumn.Index].Value);
                // Rows with no type chosen, or no value, add nothing to the rule.
                if (attrType == null) continue;
                attrRule.TypeId = attrType.Id;

                object value = row.Cells[this.AttributeValueColumn.Index].Value;
                if (value == null) continue;

                if (attrType.ValueType == QuadriAttributeValueType.AttrEnum)
                {
                    QuadriEnumValue enumVal = value as QuadriEnumValue;
                    // Enum cells hold the QuadriEnumValue object, so its Id is written as a
                    // string, the same form FormatValueCell matches on load.
                    attrRule.Value = enumVal.Id.ToString();
                }
                else if (attrType.ValueType == QuadriAttributeValueType.AttrInt)
                {
                    attrRule.Value = value.ToString();
                }
                else
                {
                    // Int, float and text values are written with ToString, so a float is stored
                    // in the current culture's number format.
                    attrRule.Value = value.ToString();

                }
                m_Rule.AttributeRules.Add(attrRule);
            }
        }

        #endregion

        /// <summary>
        /// Makes combo editors in the grid, for types and enum values, accept typing with
        /// suggest-and-append completion.
        /// </summary>
        private void m_dgvAttributeType_EditingControlShowing_1(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Set autocomplete mode
            DataGridViewComboBoxEditingControl comboBox = e.Control as DataGridViewComboBoxEditingControl;
            if (comboBox != null)
            {
                //change the DropDownStyle to DropDown (the parameter is of type ComboBoxStyle)
                comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                //set the AutoCompleteMode 
                comboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            }
        }

        /// <summary>
        /// Handles user changes of the group lookup; changes made by code under m_bUpdating are
        /// ignored.
        /// </summary>
        private void OnAttrGrpChanged(object sender, EventArgs e)
        {
            if (m_bUpdating)
            {
                return;
            }
            if (m_cbxResultAttTypeGr.EditValue != null)
            {
                QuadriAttributeTypeGroup attrGrp1 = null;
                if (m_cbxResultAttTypeGr.EditValue != null && !m_Model.Project.AttributeTypeGroups.TryGetGroup((int)m_cbxResultAttTypeGr.EditValue, out attrGrp1))
                {
                    attrGrp1 = null;
                }

                if (attrGrp1 == null)
                {
                    return;
                }
                int newAttrTypeGroupId = attrGrp1.ID;
                // A confirm prompt appears only when rows exist; an empty grid switches groups
                // without asking.
                if (m_dgvAttributeType.Rows.Count > 0 && VnMessageBox.Show(Properties.Resources.AFPUI_QuestionOnAttrTypeGrpChanged, Properties.Resources.AFPUI_AFP, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                {
                    // On No, the lookup is set back to the previous group id under the flag; if
                    // that id is not in the list, the lookup keeps the new choice but the rows are
                    // left unchanged.
                    foreach (QuadriAttributeTypeGroup item in m_cbxResultAttTypeGr.Properties.DataSource as List<QuadriAttributeTypeGroup>)
                    {
                        if (item.ID == m_AttributeTypeGroupId)
                        {
                            m_bUpdating = true;
                            m_cbxResultAttTypeGr.EditValue = item.ID;
                            m_bUpdating = false;
                            break;
                        }
                    }
                    return;
                }

                // On Yes, all rows are cleared because their types belong to the old group, and
                // the type list is refilled with the new group's writable types.
                m_AttributeTypeGroupId = newAttrTypeGroupId;
                m_dgvAttributeType.Rows.Clear();
                m_dgvAttributeType.Enabled = true;
                QuadriAttributeTypeSet attrTypeSet = attrGrp1.AttributeTypes;
                AttributeTypeColumn.Items.Clear();
                foreach (UIProxyItem<QuadriAttributeType> quadriAttrTypeObj in DataUtils.FromSet(attrTypeSet))
                {
                    QuadriAttributeType attrType = quadriAttrTypeObj.Object;
                    if (!attrType.IsReadOnly)
                    {
                        if (attrType.ValueType == QuadriAttributeValueType.AttrFloat || attrType.ValueType == QuadriAttributeValueType.AttrInt ||
                            attrType.ValueType == QuadriAttributeValueType.AttrText || attrType.ValueType == QuadriAttributeValueType.AttrShortText ||
                            attrType.ValueType == QuadriAttributeValueType.AttrEnum)
                            AttributeTypeColumn.Items.Add(quadriAttrTypeObj);
                    }
                }
            }
        }

        #region Windows Forms Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid disallows rows added or deleted by the user, so rows change
        /// only through the Add and Remove buttons; the type-label column is read-only, and lookup
        /// changes and form load are wired to OnAttrGrpChanged and the load handler.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Cyvovo.Beldalio.Core.AFP.AFPSetAttributeInAttributeTypeGrRuleEditor));
            this . panel1 = new global :: System . Windows . Forms . Panel ( );
            this . m_btnRemove = new global :: System . Windows . Forms . Button ( );
            this . label7 = new global :: System . Windows . Forms . Label ( );
            this . m_btnAdd = new global :: System . Windows . Forms . Button ( );
            this . label6 = new global :: System . Windows . Forms . Label ( );
            this . m_dgvAttributeType = new global :: System . Windows . Forms . DataGridView ( );
            this . AttributeTypeColumn = new global :: System . Windows . Forms . DataGridViewComboBoxColumn ( );
            AttributValueTypeColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            AttributeValueColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            this . label1 = new global :: System . Windows . Forms . Label ( );
            this . m_txtRuleName = new global :: System . Windows . Forms . TextBox ( );
            this . label3 = new global :: System . Windows . Forms . Label ( );
            this . label2 = new global :: System . Windows . Forms . Label ( );
            this . m_txtRuleDesc = new global :: System . Windows . Forms . TextBox ( );
            this . m_btnCancel = new global :: System . Windows . Forms . Button ( );
            this . m_btnOk = new global :: System . Windows . Forms . Button ( );
            this . m_cbxResultAttTypeGr = new global::DevExpress.XtraEditors.LookUpEdit();
            this . panel1 . SuspendLayout ( );
            ( ( global :: System . ComponentModel . ISupportInitialize ) ( this . m_dgvAttributeType ) ) . BeginInit ( );
            ( ( global :: System . ComponentModel . ISupportInitialize ) ( this . m_cbxResultAttTypeGr . Properties ) ) . BeginInit ( );
            this . SuspendLayout ( );
            // 
            // panel1
            // 
            this . panel1 . BackColor = global :: System . Drawing . Color . White;
            this . panel1 . Controls . Add ( this . m_cbxResultAttTypeGr );
            this . panel1 . Controls . Add ( this . m_btnRemove );
            this . panel1 . Controls . Add ( this . label7 );
            this . panel1 . Controls . Add ( this . m_btnAdd );
            this . panel1 . Controls . Add ( this . label6 );
            this . panel1 . Controls . Add ( this . m_dgvAttributeType );
            this . panel1 . Controls . Add ( this . label1 );
            this . panel1 . Controls . Add ( this . m_txtRuleName );
            this . panel1 . Controls . Add ( this . label3 );
            this . panel1 . Controls . Add ( this . label2 );
            this . panel1 . Controls . Add ( this . m_txtRuleDesc );
            resources . ApplyResources ( this . panel1 , "panel1" );
            this . panel1 . Name = "panel1";
            // 
            // m_btnRemove
            // 
            this . m_btnRemove . Image = global :: Cyvovo . Beldalio . Core . AFP . Properties . Resources . Minu_16;
            resources . ApplyResources ( this . m_btnRemove , "m_btnRemove" );
            this . m_btnRemove . Name = "m_btnRemove";
            this . m_btnRemove . UseVisualStyleBackColor = true;
            this . m_btnRemove . Click += new global::System.EventHandler(this.m_btnRemove_Click);
            // 
            // label7
            // 
            resources . ApplyResources ( this . label7 , "label7" );
            this . label7 . Name = "label7";
            // 
            // m_btnAdd
            // 
            this . m_btnAdd . Image = global :: Cyvovo . Beldalio . Core . AFP . Properties . Resources . Add_16;
            resources . ApplyResources ( this . m_btnAdd , "m_btnAdd" );
            this . m_btnAdd . Name = "m_btnAdd";
            this . m_btnAdd . UseVisualStyleBackColor = true;
            this . m_btnAdd . Click += new global::System.EventHandler(this.m_btnAdd_Click);
            // 
            // label6
            // 
            resources . ApplyResources ( this . label6 , "label6" );
            this . label6 . Name = "label6";
            // 
            // m_dgvAttributeType
            // 
            this . m_dgvAttributeType . AllowUserToAddRows = false;
            this . m_dgvAttributeType . AllowUserToDeleteRows = false;
            this . m_dgvAttributeType . BackgroundColor = global :: System . Drawing . Color . FromArgb ( ( (int) ( ( (byte) ( 243 ) ) ) ) , ( (int) ( ( (byte) ( 243 ) ) ) ) , ( (int) ( ( (byte) ( 247 ) ) ) ) );
            this . m_dgvAttributeType . ColumnHeadersHeightSizeMode = global :: System . Windows . Forms . DataGridViewColumnHeadersHeightSizeMode . AutoSize;
            this . m_dgvAttributeType . Columns . AddRange ( new global :: System . Windows . Forms . DataGridViewColumn [ ] {
            this . AttributeTypeColumn ,
            AttributValueTypeColumn,
            AttributeValueColumn} );
            resources . ApplyResources ( this . m_dgvAttributeType , "m_dgvAttributeType" );
            this . m_dgvAttributeType . Name = "m_dgvAttributeType";
            this . m_dgvAttributeType . EditingControlShowing += new global::System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.m_dgvAttributeType_EditingControlShowing_1);
            // 
            // AttributeTypeColumn
            // 
            this . AttributeTypeColumn . HeaderText = global :: Cyvovo . Beldalio . Core . AFP . Properties . Resources . AFPUI_ColumnName;
            this . AttributeTypeColumn . Name = "AttributeTypeColumn";
            resources . ApplyResources ( this . AttributeTypeColumn , "AttributeTypeColumn" );
            // 
            // AttributValueTypeColumn
            // 
            AttributValueTypeColumn.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(AttributValueTypeColumn, "AttributValueTypeColumn");
            AttributValueTypeColumn.Name = "AttributValueTypeColumn";
            AttributValueTypeColumn.ReadOnly = true;
            // 
            // AttributeValueColumn
            // 
            AttributeValueColumn.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(AttributeValueColumn, "AttributeValueColumn");
            AttributeValueColumn.Name = "AttributeValueColumn";
            // 
            // label1
            // 
            resources . ApplyResources ( this . label1 , "label1" );
            this . label1 . Name = "label1";
            // 
            // m_txtRuleName
            // 
            resources . ApplyResources ( this . m_txtRuleName , "m_txtRuleName" );
            this . m_txtRuleName . Name = "m_txtRuleName";
            // 
            // label3
            // 
            resources . ApplyResources ( this . label3 , "label3" );
            this . label3 . Name = "label3";
            // 
            // label2
            // 
            resources . ApplyResources ( this . label2 , "label2" );
            this . label2 . Name = "label2";
            // 
            // m_txtRuleDesc
            // 
            resources . ApplyResources ( this . m_txtRuleDesc , "m_txtRuleDesc" );
            this . m_txtRuleDesc . Name = "m_txtRuleDesc";
            // 
            // m_btnCancel
            // 
            this . m_btnCancel . DialogResult = global :: System . Windows . Forms . DialogResult . Cancel;
            resources . ApplyResources ( this . m_btnCancel , "m_btnCancel" );
            this . m_btnCancel . Name = "m_btnCancel";
            this . m_btnCancel . UseVisualStyleBackColor = true;
            this . m_btnCancel . Click += new global::System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOk
            // 
            this . m_btnOk . BackColor = global :: System . Drawing . SystemColors . HotTrack;
            resources . ApplyResources ( this . m_btnOk , "m_btnOk" );
            this . m_btnOk . ForeColor = global :: System . Drawing . SystemColors . ControlLightLight;
            this . m_btnOk . Name = "m_btnOk";
            this . m_btnOk . UseVisualStyleBackColor = false;
            this . m_btnOk . Click += new global::System.EventHandler(this.m_btnOk_Click);
            // 
            // m_cbxResultAttTypeGr
            // 
            resources.ApplyResources(this.m_cbxResultAttTypeGr, "m_cbxResultAttTypeGr");
            this.m_cbxResultAttTypeGr.Name = "m_cbxResultAttTypeGr";
            this.m_cbxResultAttTypeGr.Properties.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(((global::DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEdit1.Properties.Buttons"))))});
            this.m_cbxResultAttTypeGr.EditValueChanged += new global::System.EventHandler(this.OnAttrGrpChanged);
            // 
            // AFPSetAttributeInAttributeTypeGrRuleEditor
            // 
            this . AcceptButton = this . m_btnAdd;
            resources . ApplyResources ( this , "$this" );
            this . AutoScaleMode = global :: System . Windows . Forms . AutoScaleMode . Font;
            this . CancelButton = this . m_btnCancel;
            this . Controls . Add ( this . panel1 );
            this . Controls . Add ( this . m_btnCancel );
            this . Controls . Add ( this . m_btnOk );
            this . HelpButton = true;
            this . MaximizeBox = false;
            this . MinimizeBox = false;
            this . Name = "AFPSetAttributeInAttributeTypeGrRuleEditor";
            this . ShowIcon = false;
            this . ShowInTaskbar = false;
            this . Load += new global::System.EventHandler(this.AFPSetAttributeInAttributeTypeGroupRuleEditor_Load);
            this . panel1 . ResumeLayout ( false );
            this . panel1 . PerformLayout ( );
            ( ( global :: System . ComponentModel . ISupportInitialize ) ( this . m_dgvAttributeType ) ) . EndInit ( );
            ( ( global :: System . ComponentModel . ISupportInitialize ) ( this . m_cbxResultAttTypeGr . Properties ) ) . EndInit ( );
            this . ResumeLayout ( false );

        }
        #endregion

        #region Fields
        IContainer components;
        private Panel panel1;
        private Button m_btnRemove;
        private Label label7;
        private Button m_btnAdd;
        private Label label6;
        private DataGridView m_dgvAttributeType;
        private Label label1;
        private TextBox m_txtRuleName;
        private Label label3;
        private Label label2;
        private TextBox m_txtRuleDesc;
        private Button m_btnCancel;
        private Button m_btnOk;
        /// <summary>
        /// Combo column whose items are UIProxyItem wrappers of attribute types, refilled whenever
        /// a group is shown or chosen.
        /// </summary>
        private DataGridViewComboBoxColumn AttributeTypeColumn;
        private DataGridViewTextBoxColumn AttributValueTypeColumn;
        private DevExpress.XtraEditors.LookUpEdit m_cbxResultAttTypeGr;
        private DataGridViewTextBoxColumn AttributeValueColumn;
        #endregion
    }
}
