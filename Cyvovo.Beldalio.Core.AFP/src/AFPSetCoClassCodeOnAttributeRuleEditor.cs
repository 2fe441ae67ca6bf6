/*
 * Edits one concatenation rule in a modal dialog: its name, description, target attribute, an
 * apply-to-all-feature-types flag, and an ordered list of parts in a DevExpress grid. The
 * constructor copies the rule's values into controls. ShowAttributeRules then builds one list of
 * eligible (feature type, attribute) rows, keyed by FtIdAtId, and binds it to both the target
 * lookup and the grid's attribute column. Parts are cloned into a binding list that the grid, the
 * up/down buttons and the format handlers all work on. OK validates and only then writes
 * everything back; Cancel just closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using Cyvovo.Beldalio.Core.AFP.Format;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Dialog that edits an AFPSetCoClassCodeOnAttributeRule. Grid edits go to copies of the rule's
    /// parts, and the rule is written only by OK.
    /// </summary>
    public class AFPSetCoClassCodeOnAttributeRuleEditor : Form
    {
        /// <summary>
        /// Used only to query the project for feature types and their features when the lookup list
        /// is built.
        /// </summary>
        private readonly QuadriModel m_Model;

        /// <summary>
        /// Starts at -1 but is always overwritten from the rule in the constructor before
        /// ShowAttributeRules reads it to preselect the target.
        /// </summary>
        private int m_FeatureTypeId = -1;
        private int m_AttributeTypeId = -1;
        /// <summary>
        /// The reference is fixed, but OK mutates this rule's properties and part list in place, so
        /// the caller sees the edits on the same object it passed in.
        /// </summary>
        private readonly AFPSetCoClassCodeOnAttributeRule m_Rule;
        /// <summary>
        /// Holds clones of the rule's parts, so Cancel leaves the rule's own list untouched.
        /// AllowNew makes BindingList.AddNew build rows, which needs a parameterless
        /// ConcatenatingAttribute constructor.
        /// </summary>
        private readonly BindingList<ConcatenatingAttribute> m_codeDs = new BindingList<ConcatenatingAttribute>();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox m_txtRuleDesc;
        private System.Windows.Forms.TextBox m_txtRuleName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label7;
        private DevExpress.XtraEditors.LookUpEdit m_cbxResultAttributeType;
        private DevExpress.XtraGrid.GridControl m_dgvAttributeCode;
        private DevExpress.XtraGrid.Views.Grid.GridView m_dgvAttributeCodeView;
        private DevExpress.XtraGrid.Columns.GridColumn m_colSeparationCode;
        private DevExpress.XtraGrid.Columns.GridColumn m_colCOdeAttrType;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_attrTypeLookup;
        private System.Windows.Forms.CheckBox m_chkIgnoreFt;
        private DevExpress.XtraGrid.Columns.GridColumn m_colFromMother;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit m_checkEdit;
        private DevExpress.XtraEditors.SimpleButton m_down;
        private DevExpress.XtraEditors.SimpleButton m_up;
        private DevExpress.XtraGrid.Columns.GridColumn m_colFormat;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit m_formatEdit;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">Model system</param>
        /// <param name="rule">Calculate rule.</param>
        public AFPSetCoClassCodeOnAttributeRuleEditor(QuadriModel model, AFPSetCoClassCodeOnAttributeRule rule)
        {
            // Must run first, because every following line sets properties on controls that it
            // creates.
            InitializeComponent();
            m_Rule = rule;
            m_Model = model;
            // Starting ids come from the rule. If no listed attribute matches them, the target
            // lookup starts empty and OK reports an invalid attribute type.
            m_FeatureTypeId = m_Rule.FeatureTypeId;
            m_AttributeTypeId = m_Rule.AttributeTypeId;
            m_txtRuleName.Text = m_Rule.Name;
            m_txtRuleDesc.Text = m_Rule.Description;
            // Runs after the two ids are copied from the rule, because it turns them into the
            // lookup's starting EditValue.
            ShowAttributeRules();
            m_chkIgnoreFt.Checked = rule.UpdateToAllFeatureType;
            // A read-only rule can be viewed but not saved. Cancel stays enabled.
            m_btnOk.Enabled = !m_Rule.IsReadOnly;
        }

        /// <summary>
        /// Retreive the feature types present on the modele
        /// </summary>
        /// <returns></returns>
        private List<UIProxyItem<QuadriFeatureTypeItem>> GetAllFeatureTypeInProject()
        {
            // Only feature types that have at least one feature are offered, so a rule aimed at an
            // empty type shows no preselected target.
            QuadriFeatureTypeSet featureTypeSet = m_Model.Project.GetCompleteFeatureTypeSet();
            // Each kept feature type is wrapped with its Name as the display text.
            List<UIProxyItem<QuadriFeatureTypeItem>> retVal = new List<UIProxyItem<QuadriFeatureTypeItem>>();
            for (int i = 0; i < featureTypeSet.Count; i++)
            {
                QuadriFeatureTypeItem featureType = featureTypeSet.GetItem(i);
                // A null result is treated the same as an empty feature set, so that type is
                // skipped.
                QuadriFeatureSet fca = m_Model.Project.GetFeaturesByType(featureType.FeatureTypeId, false);
                if (fca != null && fca.Count > 0)
                {
                    UIProxyItem<QuadriFeatureTypeItem> result = new UIProxyItem<QuadriFeatureTypeItem>(featureType, featureType.Name);
                    retVal.Add(result);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Shows the default Attribute rules 
        /// </summary>
        private void ShowAttributeRules()
        {
            AFPSetCoClassCodeOnAttributeRule rule = m_Rule;
            if (rule == null)
            {
                return;
            }
            List<UIProxyItem<QuadriFeatureTypeItem>> featureTypes = GetAllFeatureTypeInProject();
            if (featureTypes == null)
            {
                return;
            }
            List<AFPAttributeFeatureObj> ds = new List<AFPAttributeFeatureObj>();
            foreach (UIProxyItem<QuadriFeatureTypeItem> proxyItem in featureTypes)
            {
                // ShowAttributeTypes returns at once if this yields null, so such an item adds no
                // rows.
                QuadriFeatureTypeItem featureType = UIProxyItem<QuadriFeatureTypeItem>.SafeGetObject(proxyItem);
                ShowAttributeTypes(featureType, ds);
            }
            // The lookup shows Name but stores FtIdAtId, so its EditValue is the combined key, not
            // a row object.
            m_cbxResultAttributeType.Properties.DisplayMember = "Name";
            m_cbxResultAttributeType.Properties.ValueMember = "FtIdAtId";
            m_cbxResultAttributeType.Properties.ShowHeader = false;
            // Columns are added on every call, so this method must run only once per dialog.
            m_cbxResultAttributeType.Properties.Columns.Add(new LookUpColumnInfo("Name") { AllowSort = DefaultBoolean.True, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
            m_cbxResultAttributeType.Properties.DataSource = ds;
            // If no row in the list has this key, the editor shows nothing selected.
            m_cbxResultAttributeType.EditValue=AFPAttributeFeatureObj.MakeFtIdAtId(m_FeatureTypeId, m_AttributeTypeId);

            //Handle the Choice DataSource
            m_attrTypeLookup.DisplayMember = "Name";
            m_attrTypeLookup.ValueMember = "FtIdAtId";
            m_attrTypeLookup.ShowHeader = false;
            m_attrTypeLookup.Columns.Add(new LookUpColumnInfo("Name") { AllowSort = DefaultBoolean.True, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
            // The same list backs both lookups. OnFormat and OnShowingEditor cast this DataSource
            // back to List<AFPAttributeFeatureObj>, so changing its type breaks them.
            m_attrTypeLookup.DataSource = ds;


            //Handle the code  values
            m_codeDs.Clear();
            foreach (ConcatenatingAttribute codeAttr in rule.CodeAttributePairValue)
            {
                // Clones keep grid edits off the rule's instances until UpdateData copies them
                // back.
                m_codeDs.Add(codeAttr.Clone());
            }
            // AllowNew lets the grid's new-item row and BindingList.AddNew append parts;
            // AllowRemove lets DeleteSelectedRows take rows out.
            m_codeDs.AllowEdit = true;
            m_codeDs.AllowNew = true;
            m_codeDs.AllowRemove = true;
            m_dgvAttributeCode.DataSource = m_codeDs;
        }

        /// <summary>
        /// Shows the attribute types available for a given feature type
        /// </summary>
        /// <param name="featureType"></param>
        /// <param name="ds"></param>
        private void ShowAttributeTypes(QuadriFeatureTypeItem featureType, List<AFPAttributeFeatureObj> ds)
        {
            if (featureType == null)
            {
                return;
            }
                //One line per Attribute Type
                foreach (UIProxyItem<QuadriAttributeType> proxyItem in featureType.AttributeTypes.FromSet())
                {
                    QuadriAttributeType attributeType = proxyItem.Object;
                // Only these value types can be the target or a part. Attributes of other types
                // are never listed.
                if (attributeType.ValueType == QuadriAttributeValueType.Text
                    || attributeType.ValueType == QuadriAttributeValueType.Number
                    || attributeType.ValueType == QuadriAttributeValueType.Date
                    || attributeType.ValueType == QuadriAttributeValueType.Time
                    || attributeType.ValueType == QuadriAttributeValueType.Function)
                {
                    // One row per (feature type, attribute) pair, so the list can hold rows that
                    // share a Name.
                    AFPAttributeFeatureObj ftat = new AFPAttributeFeatureObj(featureType, attributeType);
                    ds.Add(ftat);
                }
            }
        }

        /// <summary>
        /// Wired to Load but empty; all loading happens in the constructor before the dialog is
        /// shown.
        /// </summary>
        private void AFPSetCoClassCodeOnAttributeRuleEditor_Load(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Valid and set the new values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // Only null or empty text is refused, so a name made of spaces passes.
            if (string.IsNullOrEmpty(m_txtRuleName.Text))
            {
                Utils.InformError(Resources.APFUI_InvalidName, m_txtRuleName);
                return;
            }
            // Counts only committed rows, so a part still being typed in the new-item row does not
            // satisfy this check.
            if (m_codeDs.Count == 0)
            {
                Utils.InformError(Resources.AFPUI_InvalidInput, m_dgvAttributeCode);
                return;
            }
            // Returns the list row behind the current EditValue, or null when nothing is chosen or
            // the key matches no row.
            AFPAttributeFeatureObj attrFtObj = (AFPAttributeFeatureObj) m_cbxResultAttributeType.GetSelectedDataRow();
            if (attrFtObj == null)
            {
                Utils.InformError(Resources.AFPUI_InvalidAttributeType, m_cbxResultAttributeType);
                return;
            }

            // A row with feature type id 0 or no attribute type is refused as a target.
            if (attrFtObj.FeaturetypeId == 0 || attrFtObj.AttributeType == null)
            {
                Utils.InformError(Resources.AFPUI_InvalidAttributeType, m_cbxResultAttributeType);
                return;
            }
            // Name, description and parts are written to the rule only after all checks pass.
            m_Rule.Name = m_txtRuleName.Text;
            m_Rule.Description = m_txtRuleDesc.Text;
            // From here on the rule's parts are the grid list's instances, in the grid's current
            // order.
            UpdateData();
            m_Rule.UpdateToAllFeatureType = m_chkIgnoreFt.Checked;
            if (attrFtObj != null)
            {
                // The combined key is split back into the two ids the rule stores separately.
                m_Rule.FeatureTypeId = attrFtObj.FeaturetypeId;
                m_Rule.AttributeTypeId = attrFtObj.AttrTypeId;
            }


            // Setting DialogResult on a modal form closes it and returns OK to the caller of
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Make the data shown on the edit controls are consistent with those in memeory  
        /// </summary>
        public void UpdateData()
        {
            // After this the rule holds the same instances as the grid list, not copies.
            m_Rule.CodeAttributePairValue.Clear();
            // The list order becomes the part order, so the up/down swaps decide the order the
            // parts are joined in.
            foreach (ConcatenatingAttribute codeAssigment in m_codeDs)
            {
                m_Rule.CodeAttributePairValue.Add(codeAssigment);
            }
        }

        /// <summary>
        /// Cancelling an edition if clicking on cancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // The button's own DialogResult is also Cancel, so the dialog closes with Cancel
            // either way; no rule value is touched.
            DialogResult = DialogResult.Cancel;
        }


        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            // AddNew appends a part built by ConcatenatingAttribute's parameterless constructor;
            // it works only while AllowNew is true.
            m_codeDs.AddNew();
        }

        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            // Rows removed here leave m_codeDs through the binding, so OK no longer writes them
            // back.
            m_dgvAttributeCodeView.DeleteSelectedRows();
        }

        /// <summary>
        /// When the cell editor is a combo box, it is switched to a typable drop-down with
        /// suggest-and-append autocomplete.
        /// </summary>
        private void m_dgvAttributeCode_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewComboBoxEditingControl editControl = e.Control as DataGridViewComboBoxEditingControl;
            if (editControl != null)
            {
                editControl.DropDownStyle = ComboBoxStyle.DropDown;
                editControl.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            }
        }

        /// <summary>
        /// Example with parts A,B,C,D and rows 1 and 2 selected: row 1 swaps with 0 giving B,A,C,D;
        /// row 2's upper neighbour was selected but has moved, so it swaps too, giving B,C,A,D.
        /// With rows 0 and 1 selected, row 1 stays, so a block at the top does not move.
        /// </summary>
        private void m_up_Click(object sender, EventArgs e)
        {
            //Swap Selection with Up
            HashSet<int> set = new HashSet<int>(m_dgvAttributeCodeView.GetSelectedRows());
            // Holds the indexes of selected rows that have already swapped; their old slot now
            // holds an unselected item.
            HashSet<int> wriiten = new HashSet<int>();
            // Batches the swaps so the grid refreshes once at EndDataUpdate.
            m_dgvAttributeCodeView.BeginDataUpdate();
            // Row 0 has nothing above it, so the loop starts at 1. Going upward means an item
            // already moved to row - 1 is not visited again. The index is used both as a grid row
            // handle and as a list index, which only agree while the view is not sorted or
            // filtered.
            for (int row = 1; row < m_codeDs.Count; row++)
            {
                if (m_dgvAttributeCodeView.IsRowSelected(row))
                {
                    int coRow = row - 1;
                    // A selected row whose upper neighbour is also selected and has not moved
                    // stays where it is.
                    if (!set.Contains(coRow) || wriiten.Contains(coRow))
                    {//Swap with coRow and mark row has been swaped
                        wriiten.Add(row);
                        // Each indexer assignment changes one slot of the binding list;
                        // EndDataUpdate then redraws the grid once.
                        ConcatenatingAttribute temp = m_codeDs[row];
                        m_codeDs[row] = m_codeDs[coRow];
                        m_codeDs[coRow] = temp;
                    }
                }
            }
            m_dgvAttributeCodeView.EndDataUpdate();
        }

        /// <summary>
        /// Mirror of m_up_Click: the loop starts at Count - 2 because the last row has nothing
        /// below it, and runs from the bottom up so a selected block moves as one. Example with
        /// A,B,C,D and rows 2 and 3 selected: row 3 is skipped, and row 2 stays because its lower
        /// neighbour is selected and has not moved.
        /// </summary>
        private void m_down_Click(object sender, EventArgs e)
        {
            //Swap Selection with Down
            HashSet<int> set = new HashSet<int>(m_dgvAttributeCodeView.GetSelectedRows());
            HashSet<int> wriiten = new HashSet<int>();
            m_dgvAttributeCodeView.BeginDataUpdate();
            //Down Loop
            for (int row = m_codeDs.Count - 2; row >= 0; row--)
            {
                //Down
                if (m_dgvAttributeCodeView.IsRowSelected(row))
                {
                    //Swap
                    int coRow = row + 1;
                    // A selected row whose lower neighbour is also selected and has not moved
                    // stays where it is.
                    if (!set.Contains(coRow) || wriiten.Contains(coRow))
                    {//Swap with coRow and mark row has been swaped
                        wriiten.Add(row);
                        ConcatenatingAttribute temp = m_codeDs[row];
                        m_codeDs[row] = m_codeDs[coRow];
                        m_codeDs[coRow] = temp;
                    }
                }
            }
            m_dgvAttributeCodeView.EndDataUpdate();
        }

        /// <summary>
        /// Opens the format dialog for the focused part. Nothing happens on the new-item row, on a
        /// part with no attribute chosen, or for a type FormatEditor does not support.
        /// </summary>
        private void OnFormat(object sender, ButtonPressedEventArgs e)
        {
            // Uses the focused row, not the selection, so with several rows selected only the
            // focused part is formatted.
            int rowHandle = m_dgvAttributeCodeView.FocusedRowHandle;
            if (!m_dgvAttributeCodeView.IsNewItemRow(rowHandle) && m_dgvAttributeCodeView.IsValidRowHandle(rowHandle))
            {
                List<AFPAttributeFeatureObj> ds = (List<AFPAttributeFeatureObj>)m_attrTypeLookup.DataSource;
                ConcatenatingAttribute row = (ConcatenatingAttribute)m_dgvAttributeCodeView.GetRow(rowHandle);
                // Finds the first lookup row with the part's key; a part whose key matches no
                // listed attribute gets no dialog.
                AFPAttributeFeatureObj found = ds.Find((AFPAttributeFeatureObj ftat) => ftat.FtIdAtId == row.FtIdAtId);
                if (found != null)
                {
                    // This check is FormatEditor's own, separate from CanHasFomrat used in
                    // OnShowingEditor, so the two can disagree on a type.
                    if (FormatEditor.IsSupportedType(found.AttributeType))
                    {
                        // The dialog starts from the part's current format text.
                        FormatEditor mk = new FormatEditor(found.AttributeType, row.Format);
                        if (mk.ShowDialog(this) == DialogResult.OK)
                        {
                            //根据ConcatenatingAttribute定义，Format只是string类型，所以这里只传递其字符串值。
                            m_dgvAttributeCodeView.EditingValue = mk.Format;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Only the Format cell is guarded here. Other columns always open their editor.
        /// </summary>
        private void OnShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_dgvAttributeCodeView.FocusedColumn == m_colFormat)
            {//Only When Format is being edit
                int rowHandle = m_dgvAttributeCodeView.FocusedRowHandle;
                // The new-item row has no attribute yet, so a format cannot apply to it.
                if (m_dgvAttributeCodeView.IsNewItemRow(rowHandle) || !m_dgvAttributeCodeView.IsValidRowHandle(rowHandle))
                {//Before Editing Format, attribute should be selected.
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // Same lookup as in OnFormat: the part's FtIdAtId must match a listed
                    // attribute before its format can be edited.
                    List<AFPAttributeFeatureObj> ds = (List<AFPAttributeFeatureObj>)m_attrTypeLookup.DataSource;
                    ConcatenatingAttribute row = (ConcatenatingAttribute)m_dgvAttributeCodeView.GetRow(rowHandle);
                    AFPAttributeFeatureObj found = ds.Find((AFPAttributeFeatureObj ftat) => ftat.FtIdAtId == row.FtIdAtId);
                    if (found == null)//Attribute should be validated and found
                    {
                        e.Cancel = true;
                        return;
                    }
                    // The editor opens only when the chosen attribute's type can carry a format.
                    e.Cancel = !ConcatenatingAttribute.CanHasFomrat(found.AttributeType);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, if one exists, before the base form releases its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The grid's columns bind by FieldName to ConcatenatingAttribute's
        /// FromMother, Delimiter, FtIdAtId and Format properties. MultiSelect is on, which the
        /// up/down swaps rely on, and the new-item row sits at the bottom. ShowingEditor goes to
        /// OnShowingEditor, and the format cell's button goes to OnFormat. Enter triggers OK
        /// through AcceptButton and Escape triggers Cancel through CancelButton. Texts and layout
        /// come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFPSetCoClassCodeOnAttributeRuleEditor));
            this.m_txtRuleDesc = new System.Windows.Forms.TextBox();
            this.m_txtRuleName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_down = new DevExpress.XtraEditors.SimpleButton();
            this.m_up = new DevExpress.XtraEditors.SimpleButton();
            this.m_chkIgnoreFt = new System.Windows.Forms.CheckBox();
            this.m_dgvAttributeCode = new DevExpress.XtraGrid.GridControl();
            this.m_dgvAttributeCodeView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_colFromMother = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_checkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.m_colSeparationCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colCOdeAttrType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_attrTypeLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_colFormat = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_formatEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.m_cbxResultAttributeType = new DevExpress.XtraEditors.LookUpEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvAttributeCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvAttributeCodeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_checkEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_attrTypeLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_formatEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cbxResultAttributeType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_txtRuleDesc
            // 
            resources.ApplyResources(this.m_txtRuleDesc, "m_txtRuleDesc");
            this.m_txtRuleDesc.Name = "m_txtRuleDesc";
            // 
            // m_txtRuleName
            // 
            resources.ApplyResources(this.m_txtRuleName, "m_txtRuleName");
            this.m_txtRuleName.Name = "m_txtRuleName";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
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
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.m_down);
            this.panel1.Controls.Add(this.m_up);
            this.panel1.Controls.Add(this.m_chkIgnoreFt);
            this.panel1.Controls.Add(this.m_dgvAttributeCode);
            this.panel1.Controls.Add(this.m_cbxResultAttributeType);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.m_txtRuleName);
            this.panel1.Controls.Add(this.m_txtRuleDesc);
            this.panel1.Name = "panel1";
            // 
            // m_down
            // 
            resources.ApplyResources(this.m_down, "m_down");
            this.m_down.Name = "m_down";
            this.m_down.Click += new System.EventHandler(this.m_down_Click);
            // 
            // m_up
            // 
            resources.ApplyResources(this.m_up, "m_up");
            this.m_up.Name = "m_up";
            this.m_up.Click += new System.EventHandler(this.m_up_Click);
            // 
            // m_chkIgnoreFt
            // 
            resources.ApplyResources(this.m_chkIgnoreFt, "m_chkIgnoreFt");
            this.m_chkIgnoreFt.Name = "m_chkIgnoreFt";
            this.m_chkIgnoreFt.UseVisualStyleBackColor = true;
            // 
            // m_dgvAttributeCode
            // 
            resources.ApplyResources(this.m_dgvAttributeCode, "m_dgvAttributeCode");
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.CancelEdit.Enabled = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.Edit.Enabled = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.Edit.Visible = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.EndEdit.Enabled = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.First.Enabled = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.Last.Enabled = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.Next.Enabled = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.NextPage.Enabled = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.Prev.Enabled = false;
            this.m_dgvAttributeCode.EmbeddedNavigator.Buttons.PrevPage.Enabled = false;
            this.m_dgvAttributeCode.MainView = this.m_dgvAttributeCodeView;
            this.m_dgvAttributeCode.Name = "m_dgvAttributeCode";
            this.m_dgvAttributeCode.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_attrTypeLookup,
            this.m_checkEdit,
            this.m_formatEdit});
            this.m_dgvAttributeCode.UseEmbeddedNavigator = true;
            this.m_dgvAttributeCode.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_dgvAttributeCodeView});
            // 
            // m_dgvAttributeCodeView
            // 
            this.m_dgvAttributeCodeView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_colFromMother,
            this.m_colSeparationCode,
            this.m_colCOdeAttrType,
            this.m_colFormat});
            this.m_dgvAttributeCodeView.GridControl = this.m_dgvAttributeCode;
            this.m_dgvAttributeCodeView.Name = "m_dgvAttributeCodeView";
            this.m_dgvAttributeCodeView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
            this.m_dgvAttributeCodeView.OptionsSelection.MultiSelect = true;
            this.m_dgvAttributeCodeView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.m_dgvAttributeCodeView.OptionsView.ShowGroupPanel = false;
            this.m_dgvAttributeCodeView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnShowingEditor);
            // 
            // m_colFromMother
            // 
            resources.ApplyResources(this.m_colFromMother, "m_colFromMother");
            this.m_colFromMother.ColumnEdit = this.m_checkEdit;
            this.m_colFromMother.FieldName = "FromMother";
            this.m_colFromMother.Name = "m_colFromMother";
            // 
            // m_checkEdit
            // 
            resources.ApplyResources(this.m_checkEdit, "m_checkEdit");
            this.m_checkEdit.Name = "m_checkEdit";
            // 
            // m_colSeparationCode
            // 
            resources.ApplyResources(this.m_colSeparationCode, "m_colSeparationCode");
            this.m_colSeparationCode.FieldName = "Delimiter";
            this.m_colSeparationCode.Name = "m_colSeparationCode";
            // 
            // m_colCOdeAttrType
            // 
            resources.ApplyResources(this.m_colCOdeAttrType, "m_colCOdeAttrType");
            this.m_colCOdeAttrType.ColumnEdit = this.m_attrTypeLookup;
            this.m_colCOdeAttrType.FieldName = "FtIdAtId";
            this.m_colCOdeAttrType.Name = "m_colCOdeAttrType";
            // 
            // m_attrTypeLookup
            // 
            resources.ApplyResources(this.m_attrTypeLookup, "m_attrTypeLookup");
            this.m_attrTypeLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_attrTypeLookup.Buttons"))))});
            this.m_attrTypeLookup.Name = "m_attrTypeLookup";
            // 
            // m_colFormat
            // 
            resources.ApplyResources(this.m_colFormat, "m_colFormat");
            this.m_colFormat.ColumnEdit = this.m_formatEdit;
            this.m_colFormat.FieldName = "Format";
            this.m_colFormat.Name = "m_colFormat";
            // 
            // m_formatEdit
            // 
            resources.ApplyResources(this.m_formatEdit, "m_formatEdit");
            this.m_formatEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_formatEdit.Name = "m_formatEdit";
            this.m_formatEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnFormat);
            // 
            // m_cbxResultAttributeType
            // 
            resources.ApplyResources(this.m_cbxResultAttributeType, "m_cbxResultAttributeType");
            this.m_cbxResultAttributeType.Name = "m_cbxResultAttributeType";
            this.m_cbxResultAttributeType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_cbxResultAttributeType.Properties.Buttons"))))});
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // AFPSetCoClassCodeOnAttributeRuleEditor
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(243, 243, 247);
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AFPSetCoClassCodeOnAttributeRuleEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AFPSetCoClassCodeOnAttributeRuleEditor_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvAttributeCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvAttributeCodeView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_checkEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_attrTypeLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_formatEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cbxResultAttributeType.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
