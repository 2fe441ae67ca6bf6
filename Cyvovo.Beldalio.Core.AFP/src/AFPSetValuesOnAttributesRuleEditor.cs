/*
 * Edits a rule that sets values on the attributes of a target feature type, inside a modal dialog.
 * The constructor copies the rule's scalar settings into controls and local fields. Load then
 * fills the feature type lookup and builds the working grid rows from the rule. Each row is
 * resolved against the selected type's attributes, which decides its value editor and whether its
 * cells can be edited. Changing the target type drops rows whose attribute the new type lacks,
 * after the user confirms. OK checks the name, the type and that there is at least one row before
 * UpdateData copies everything back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;
using Cyvovo.Core.Application;
using Cyvovo.Core;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Marked localizable, so the designer's text and layout come from the form's resources through
    /// ApplyResources in InitializeComponent.
    /// </summary>
    [Localizable(true)]
    public class AFPSetValuesOnAttributesRuleEditor : Form
    {
        /// <summary>
        /// Supplies the project feature types for the target lookup, and its ModelId seeds a fresh
        /// filter query.
        /// </summary>
        private QuadriModel m_Model;
        /// <summary>
        /// Last accepted target type id. It starts as the rule's TargetFeatureTypeId, is restored
        /// to the combo when the user declines a change, and is the only type in a new filter
        /// query.
        /// </summary>
        private int m_FeatureTypeID;
        private bool m_bUpdating;
        /// <summary>
        /// Filter query as XML. It starts from the rule and is replaced only when the filter dialog
        /// returns OK.
        /// </summary>
        private string m_Query;
        /// <summary>
        /// Re-entry guard for the feature type change handler. That handler is reached from both
        /// the popup Closed event and EditValueChanged, and it sets EditValue itself when the user
        /// declines the change.
        /// </summary>
        private bool m_inUpdateNewResultFT;
        /// <summary>
        /// Lookup editors for enum attributes, one per attribute type id, so rows on the same
        /// attribute share one editor. Each entry is also in the grid's RepositoryItems, and
        /// ClearEditor removes it from both.
        /// </summary>
        private Dictionary<int, RepositoryItem> m_editorCache = new Dictionary<int, RepositoryItem>();
        /// <summary>
        /// Working copy of the rule's attribute rows. It is written back to m_Rule only in
        /// UpdateData, so cancelling leaves the rule's rows unchanged.
        /// </summary>
        private BindingList<AFPCreateFeatureAttributeRuleRow> m_editingARules = new BindingList<AFPCreateFeatureAttributeRuleRow>();
        /// <summary>
        /// The rule being edited. Its fields are assigned in m_btnOk_Click and UpdateData.
        /// </summary>
        private AFPSetValueOnAttributesRule m_Rule;
        /// <summary>The name/value list edited in this dialog; written to m_Rule in UpdateData.</summary>
        private List<Tuple<string, QuadriAttributeValueType, string>> m_nameValues;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtRuleName;
        private System.Windows.Forms.TextBox m_txtRuleDesc;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button m_btnFilter;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Target feature type lookup. Its EditValue is a FeatureTypeId, and the selected data row
        /// is the QuadriFeatureTypeItem that the other handlers read.
        /// </summary>
        private DevExpress.XtraEditors.LookUpEdit m_cbxResultFeatureType;
        private System.Windows.Forms.CheckBox m_chkAppendToExisting;
        private System.Windows.Forms.CheckBox m_chkUpateAllFT;
        /// <summary>
        /// Bound to m_editingARules, so the new-item row and the navigator add rows to the working
        /// list and remove rows from it.
        /// </summary>
        private DevExpress.XtraGrid.GridControl m_attrRules;
        private DevExpress.XtraGrid.Views.Grid.GridView m_attrRulesView;
        private DevExpress.XtraGrid.Columns.GridColumn m_colAttrType;
        /// <summary>
        /// Bound to the row's Value and has no column editor, so OnCustomCellEditor supplies each
        /// row's editor.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn m_colVal;
        /// <summary>
        /// Bound to the row's ParamId. Its lookup's ValueMember is the parameter name's Id.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn m_colValName;
        /// <summary>
        /// Fills a row's TypeId with an attribute Id. Its data source is replaced with the current
        /// target type's attributes.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_atLookup;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_valNameLookup;
        /// <summary>
        /// Shared by every Date and DateTime row, and not owned by the editor cache.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit m_dateEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit m_timeEdit;
        /// <summary>
        /// Opens the name/value list dialog. UpdateRow enables it when a row's attribute carries
        /// such a list, and no code here disables it again.
        /// </summary>
        private System.Windows.Forms.Button m_btnSetValueList;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_valueTypeLookup;

        /// <summary>
        /// Only copies values into controls and fields; the grid rows are built later in the Load
        /// handler. needFilter false both hides and disables the filter button.
        /// </summary>
        public AFPSetValuesOnAttributesRuleEditor(QuadriModel model, AFPSetValueOnAttributesRule rule, bool needFilter = true)
        {
            InitializeComponent();

            m_btnFilter.Enabled = needFilter;
            m_btnFilter.Visible = needFilter;

            m_Rule = rule;
            m_Model = model;
            m_txtRuleName.Text = m_Rule.Name;
            m_txtRuleDesc.Text = m_Rule.Description;
            m_FeatureTypeID = m_Rule.TargetFeatureTypeId;

            m_chkAppendToExisting.Checked = m_Rule.AppendToExisting;
            m_chkUpateAllFT.Checked = m_Rule.UpdateToAllFeatureType;

            m_Query = m_Rule.QueryString;

            // With no parameter source there are no named parameters, so the parameter-name column
            // is hidden and every value is a constant.
            if (m_Rule.ParamSrc == null)
            {
                m_colValName.Visible = false;
            }
            else
            {
                // The parameter names become the lookup's rows. Const is inserted at index 0 so a
                // constant can be chosen alongside the named parameters.
                List<ParameterName> paramNames = m_Rule.ParamSrc.GetPosibleNames();
                // add const as the first entry
                paramNames.Insert(0, ParameterName.Const);
                m_valNameLookup.DataSource = paramNames;

                m_valNameLookup.Columns.Add(new LookUpColumnInfo("DisplayName") { AllowSort = DevExpress.Utils.DefaultBoolean.True,
                    SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
            }

            // Only the display column is set here. The data source depends on the target type and
            // is assigned in ShowAttributeRules and the type change handler.
            m_atLookup.Columns.Add(new LookUpColumnInfo("Name") { AllowSort = DevExpress.Utils.DefaultBoolean.True,
                    SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
            // Needed because a value picked on the new-item row must be committed before the row's
            // other cells can be edited.
            m_atLookup.Closed += new ClosedEventHandler(OnCloseAtLookup);

            m_editingARules.AllowEdit = true;
            m_editingARules.AllowNew = true;
            m_editingARules.AllowRemove = true;
            // Bound after the Allow flags are set, so the grid sees a list that allows adding,
            // editing and removing rows.
            m_attrRules.DataSource = m_editingARules;
            // A read-only rule can be viewed, but OK stays disabled, so it can't be saved from
            // here.
            m_btnOk.Enabled = !m_Rule.IsReadOnly;
        }

        /// <summary>
        /// The &amp;&amp; chain posts only on the new-item row after a normal close, and
        /// UpdateCurrentRow runs only if the post succeeded. Committing turns the new-item row into
        /// a real row, and OnShowingEditor then lets its other cells open once the attribute
        /// resolves.
        /// </summary>
        void OnCloseAtLookup(object sender, ClosedEventArgs e)
        {
            // pos edit row in Lookup so app won't crash when data source changed.
            if( e.CloseMode == DevExpress.XtraEditors.PopupCloseMode.Normal && m_attrRulesView.IsNewItemRow(m_attrRulesView.FocusedRowHandle) && m_attrRulesView.PostEditor())
                m_attrRulesView.UpdateCurrentRow();
        }

        void AFPSetValuesOnAttributesRuleEditor_Load(object sender, EventArgs e)
        {
            // The combo must be filled and set to the rule's type first, because
            // ShowAttributeRules reads the selected row from it.
            LoadResultFeatureType();

            ShowAttributeRules();
        }

        /// <summary>
        /// Lists every project feature type sorted by name, shows Name and stores FeatureTypeId.
        /// Setting EditValue to m_FeatureTypeID selects the rule's type. If that id matches no
        /// item, no row is selected and ShowAttributeRules builds no rows.
        /// </summary>
        private void LoadResultFeatureType()
        {
            m_bUpdating = true;

            List<QuadriFeatureTypeItem> das = new List<QuadriFeatureTypeItem>();
            foreach (QuadriFeatureTypeItem d in m_Model.Project.FeatureTypes.Values.OrderBy(t => t.Name))
                das.Add(d);

            m_cbxResultFeatureType.Properties.DisplayMember = "Name";
            m_cbxResultFeatureType.Properties.ValueMember = "FeatureTypeId";
            m_cbxResultFeatureType.Properties.Columns.Add(new LookUpColumnInfo("Name")
                { AllowSort = DevExpress.Utils.DefaultBoolean.True, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
            m_cbxResultFeatureType.Properties.DataSource = das;
            m_cbxResultFeatureType.EditValue = m_FeatureTypeID;

            m_bUpdating = false;
        }

        /// <summary>
        /// Collects the indices of working rows whose TypeId the given type's attribute set does
        /// not find.
        /// </summary>
        List<int> FindAttriteNotForFeature( QuadriFeatureTypeItem fType )
        {
            int ruleCount = m_editingARules.Count;
            // Returns null, not an empty list, when there are no rows or when every row's
            // attribute exists on the type. Callers test for null only.
            if (ruleCount == 0)
                return null;

            List<int> badList = null;
            QuadriAttributeTypeSet aSet = fType.AttributeTypes;
            // Walks the rows from last to first so the returned indices are in descending order.
            // Removing them in that order keeps the remaining indices valid: with bad rows 1 and 3
            // the list is [3, 1], and removing 3 first leaves row 1 where it was.
            for (int i = ruleCount - 1; i >= 0; i--)
            {
                int typeId = m_editingARules[i].TypeId;
                if( aSet.Find( typeId ) == null)
                {
                    if (badList == null)
                        badList = new List<int>();
                    badList.Add(i);
                }
            }

            return badList;
        }

        /// <summary>
        /// Not wired to an index event. It is reached from the popup Closed handler and from the
        /// buffered EditValueChanged handler, with null arguments. Order matters: confirm, commit
        /// the id, drop cached editors, remove the invalid rows, then point the attribute lookup at
        /// the new type.
        /// </summary>
        void m_cbxResultFeatureType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if( m_inUpdateNewResultFT )
                return;
            // A cleared combo needs no work. This check sits before the try, so the guard flag is
            // never set for it.
            if (m_cbxResultFeatureType.EditValue == null) return;
            try
            {
                m_inUpdateNewResultFT = true;

                // A return from inside the try still runs the finally, so the guard is always
                // reset.
                QuadriFeatureTypeItem fType = (QuadriFeatureTypeItem)m_cbxResultFeatureType.GetSelectedDataRow();
                if (fType == null)
                    return;
                int fTypeId = fType.FeatureTypeId;

                List<int> badList = FindAttriteNotForFeature( fType );
                // When every row's attribute exists on the new type, the change goes ahead without
                // asking.
                if (badList != null)
                {
                    DialogResult res = MessageBox.Show(Properties.Resources.AFPUI_QuestionOnFeatureTypeChanged,
                        Properties.Resources.AFPUI_AFP, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (res != DialogResult.Yes)
                    {
                        // The user kept the current rows, so the combo goes back to the previous
                        // type and nothing else changes.
                        m_cbxResultFeatureType.EditValue = m_FeatureTypeID;
                        return;
                    }
                }

                // The id is committed only after the user has accepted any row loss.
                m_FeatureTypeID = fTypeId;
                // Cached enum editors belong to the old type's attributes and are keyed by
                // attribute type id, so they are dropped from the grid's repository before rows
                // are rebuilt for the new type.
                ClearEditor();

                // Update the rule data source.
                if (badList != null)
                {
                    // When every row is invalid a single Clear is enough. Otherwise rows are
                    // removed one at a time inside a data update, using the descending indices.
                    if (m_editingARules.Count == badList.Count)
                        m_editingARules.Clear();
                    else
                    {
                        // Defers the grid refresh until all removals are done. With 5 rows and a
                        // bad list of [4, 2], row 4 and then row 2 are removed, leaving the
                        // original rows 0, 1 and 3.
                        m_attrRulesView.BeginDataUpdate();
                        foreach (int index in badList)
                        {
                            m_editingARules.RemoveAt(index);
                        }
                        m_attrRulesView.EndDataUpdate();
                    }
                }

                // From here on, the type column offers only the new type's attributes.
                QuadriAttributeTypeSet aSet = fType.AttributeTypes;
                List<QuadriAttributeType> source = new List<QuadriAttributeType>(aSet.Count);
                for (int i = 0; i < aSet.Count; i++)
                    source.Add(aSet[i]);
                m_atLookup.DataSource = source;
            }
            finally
            {
                m_inUpdateNewResultFT = false;
            }
        }

        /// <summary>
        /// Called once from Load. It rebuilds the working rows from the rule's attribute rules and
        /// resolves each one against the selected type.
        /// </summary>
        void ShowAttributeRules()
        {
            AFPSetValueOnAttributesRule rule = m_Rule;
            if (rule == null)
                return;

            QuadriFeatureTypeItem fType = (QuadriFeatureTypeItem)m_cbxResultFeatureType.GetSelectedDataRow();
            // With no selected type the grid stays empty, and the value type lookup is not filled
            // either.
            if (fType == null)
                return;

            QuadriAttributeTypeSet aSet = fType.AttributeTypes;
            List<QuadriAttributeType> source = new List<QuadriAttributeType>(aSet.Count);
            for (int i = 0; i < aSet.Count; i++)
                source.Add(aSet[i]);
            // Set before the rows are added, so the type column can show attribute names for the
            // loaded TypeIds.
            m_atLookup.DataSource = source;

            // Rows are rebuilt from the rule each time. UpdateRow runs after Add so the row is
            // already in the grid when its editor is chosen.
            m_editingARules.Clear();
            foreach (AFPCreateFeatureAttributeRule r in rule.AttributeRules)
            {
                AFPCreateFeatureAttributeRuleRow row = new AFPCreateFeatureAttributeRuleRow(r);
                m_editingARules.Add(row);
                UpdateRow(row, aSet);
            }

            // A fixed list of five value types for m_valueTypeLookup; Time is not among them.
            List<QuadriAttributeValueType> paramValueType = new List<QuadriAttributeValueType>();
            paramValueType.Add(QuadriAttributeValueType.Integer);
            paramValueType.Add(QuadriAttributeValueType.Double);
            paramValueType.Add(QuadriAttributeValueType.String);
            paramValueType.Add(QuadriAttributeValueType.Date);
            paramValueType.Add(QuadriAttributeValueType.DateTime);
            m_valueTypeLookup.DataSource = paramValueType;
        }

        /// <summary>
        /// Resolves the row's At from its TypeId and picks the editor for its value cell. If the
        /// attribute is not found, At is null and Editor is left as it was. OnShowingEditor then
        /// locks the row's other cells, and UpdateData leaves the row out. It runs on load and
        /// after the type cell changes.
        /// </summary>
        void UpdateRow(AFPCreateFeatureAttributeRuleRow rule, QuadriAttributeTypeSet atSet)
        {
            rule.At = atSet.Find(rule.TypeId);
            if (rule.At != null)
            {
                // Attributes that carry a name/value list enable the button that edits the rule's
                // list, and move focus to it.
                if (Utils.IsAttributeNameValueList(rule.At.Id))
                {
                    m_btnSetValueList.Enabled = true;
                    m_btnSetValueList.Focus();
                }

                if (rule.At.IsEnumAttribute)
                {
                    // A cache hit stores the shared editor straight into the row through the out
                    // argument.
                    if (!m_editorCache.TryGetValue(rule.TypeId, out rule.Editor))
                    {
                        // create a lookup editor
                        RepositoryItemLookUpEdit editor = new RepositoryItemLookUpEdit();
                        // For an enum value with Id 3, the cell stores "3" and the lookup shows
                        // that value's text.
                        List<KeyValuePair<string, string>> enums = new List<KeyValuePair<string,string>>();
                        foreach (QuadriEnumValue ev in rule.At.LegalValues)
                        {
                            // The enum id, as a string, is the stored cell value; the enum's text
                            // is what the lookup shows.
                            enums.Add(new KeyValuePair<string, string>(ev.Id.ToString(), ev.ToString()));    
                        }
                        editor.DisplayMember = "Value";
                        editor.ValueMember = "Key";
                        editor.DataSource = enums;

                        rule.Editor = editor;
                        // Registering the editor in RepositoryItems lets the grid use it for any
                        // row. ClearEditor undoes this registration together with the cache entry.
                        m_attrRules.RepositoryItems.Add(editor);
                        m_editorCache.Add(rule.TypeId, editor);
                    }
                }
                else
                {
                    switch (rule.At.ValueType)
                    {
                        case QuadriAttributeValueType.Date:
                        case QuadriAttributeValueType.DateTime:
                            // Date and DateTime attributes share the one date editor.
                            rule.Editor = m_dateEdit;
                            break;
                        case QuadriAttributeValueType.Time:
                            rule.Editor = m_timeEdit;
                            break;
                        default:
                            rule.Editor = null; // allow the grid to choose one.
                            break;
                    }
                }
            } 
        }

        /// <summary>
        /// Removes each cached enum editor from the grid's repository and then empties the cache.
        /// The next UpdateRow call then builds fresh editors for the new type's attributes.
        /// </summary>
        void ClearEditor()
        {
            foreach (KeyValuePair<int, RepositoryItem> pair in m_editorCache)
                m_attrRules.RepositoryItems.Remove(pair.Value);
            m_editorCache.Clear();
        }

        /// <summary>
        /// The button is disabled while the query dialog is open, and the finally re-enables it
        /// even if the dialog throws.
        /// </summary>
        void m_btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                m_btnFilter.Enabled = false;

                List<int> targetFts = new List<int>();
                targetFts.Add(m_FeatureTypeID);

                QuadriFeatureQuery query = null;
                // With no stored query, or XML that does not parse, the filter starts from a new
                // query on the current target type only.
                if (string.IsNullOrEmpty(m_Query))
                {
                    query = new QuadriFeatureQuery(m_Model.ModelId, targetFts);
                }
                else
                {
                    query = QuadriFeatureQuery.CreateFromXml(m_Query);
                    if (query == null)
                        query = new QuadriFeatureQuery(m_Model.ModelId, targetFts);
                }

                // Shown modally, owned by the application's main form.
                GraphicalQueryForm filter = new GraphicalQueryForm(query, null);
                if (filter.ShowDialog(ApplicationBase.Instance.MainForm) == DialogResult.OK)
                {
                    // The same query object that was handed to the dialog is serialized on OK.
                    m_Query = query.SaveAsXml();
                }
            }
            finally
            {
                m_btnFilter.Enabled = true;
            }
        }

        /// <summary>
        /// Each failed check shows an error on the offending control and returns without setting
        /// DialogResult, so the dialog stays open.
        /// </summary>
        void m_btnOk_Click(object sender, EventArgs e)
        {
            // The check is only for null or empty, so a name made of spaces passes.
            if (string.IsNullOrEmpty(m_txtRuleName.Text))
            {
                Utils.InformError(Properties.Resources.APFUI_InvalidName, m_txtRuleName);
                return;
            }

            QuadriFeatureTypeItem ft = (QuadriFeatureTypeItem)m_cbxResultFeatureType.GetSelectedDataRow();
            if (ft == null)
            {
                Utils.InformError(Properties.Resources.AFPUI_InvalidOutputFeatureType, m_cbxResultFeatureType);
                return;
            }

            m_Rule.Name = m_txtRuleName.Text;
            m_Rule.Description = m_txtRuleDesc.Text;
            // A null query (the rule had none and no filter was accepted) leaves the rule's
            // stored query as it is.
            if (m_Query != null)
                m_Rule.QueryString = m_Query;

            if (m_editingARules.Count == 0)
            {
                Utils.InformError(Properties.Resources.AFPUI_InvalidInput, m_attrRules);
                return;
            }

            UpdateData();
            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }

        void m_btnCancel_Click(object sender, EventArgs e)
        {
            // Discards the working rows, the pending filter query and the pending name/value list.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Public, so it can copy the dialog state into the rule without closing it. AttributeRules
        /// is cleared and refilled with a new rule object for each resolved row, filled by Assign
        /// from that row.
        /// </summary>
        public void UpdateData()
        {
            // Expects a feature type to be selected; m_btnOk_Click checks this before calling.
            QuadriFeatureTypeItem ft = (QuadriFeatureTypeItem)m_cbxResultFeatureType.GetSelectedDataRow();
            m_Rule.TargetFeatureTypeId = ft.FeatureTypeId;
            m_Rule.AppendToExisting = m_chkAppendToExisting.Checked;
            m_Rule.UpdateToAllFeatureType = m_chkUpateAllFT.Checked;
            // Null means the list dialog was never accepted, so the rule keeps its own list.
            if (m_nameValues != null)
                m_Rule.NameValueAttributes = m_nameValues;
            m_Rule.AttributeRules.Clear();
            foreach (AFPCreateFeatureAttributeRuleRow r in m_editingARules)
            {
                // Rows whose attribute is not found on the target type are left out of the saved
                // rule.
                if( r.At != null)
                {
                    AFPCreateFeatureAttributeRule rRule = new AFPCreateFeatureAttributeRule();
                    rRule.Assign(r);
                    m_Rule.AttributeRules.Add(rRule);
                }
            }
        }

        private void m_dgvAttributeType_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewComboBoxEditingControl combo = e.Control as DataGridViewComboBoxEditingControl;
            if( combo != null )
            {
                combo.DropDownStyle = ComboBoxStyle.DropDown;
                combo.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            }
        }

        void OnEditValueChanged(object sender, EventArgs e)
        {
            // While the popup is open the Closed handler deals with the change. This path covers
            // typing or other edits, which fire after the buffered delay of 500 ms.
            if( !m_cbxResultFeatureType.IsPopupOpen )
                m_cbxResultFeatureType_SelectedIndexChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Runs for every close mode. Closing the popup without a change still reruns the handler
        /// for the current type, which clears the cached enum editors and resets the attribute
        /// lookup.
        /// </summary>
        void m_cbxResultFeatureType_Closed( object sender, ClosedEventArgs e)
        {
            m_cbxResultFeatureType_SelectedIndexChanged(null, EventArgs.Empty);
        }

        void OnCustomCellEditor(object sender, CustomRowCellEditEventArgs e)
        {
            // The new-item row and invalid handles keep the column's own editor. A null row editor
            // also leaves the grid's default in place.
            if (!m_attrRulesView.IsValidRowHandle(e.RowHandle) || m_attrRulesView.IsNewItemRow(e.RowHandle))
                return;
            // Only the value column gets a per-row editor. The type and parameter-name columns
            // keep their column editors.
            if (e.Column == m_colVal)
            {
                AFPCreateFeatureAttributeRuleRow rule = (AFPCreateFeatureAttributeRuleRow)m_attrRulesView.GetRow(e.RowHandle);
                if (rule.Editor != null)
                    e.RepositoryItem = rule.Editor;
            }
        }

        void OnShowingEditor(object sender, CancelEventArgs e)
        {
            GridColumn col = m_attrRulesView.FocusedColumn;
            if (m_attrRulesView.IsNewItemRow(m_attrRulesView.FocusedRowHandle))
            {
                // On the new-item row only the attribute type can be chosen. The other cells stay
                // closed until the row exists and has an attribute.
                e.Cancel = col != m_colAttrType;
            }
            else
            {
                if (col != m_colAttrType)
                {
                    // Until the row's attribute resolves, both the value cell and the
                    // parameter-name cell stay closed.
                    AFPCreateFeatureAttributeRuleRow rule = (AFPCreateFeatureAttributeRuleRow)m_attrRulesView.FocusedRowObject;
                    e.Cancel = rule.At == null;
                    if (!e.Cancel && col == m_colVal)
                    {
                        // When the parameter-name column is shown and a named parameter is chosen,
                        // the value comes from that parameter, so the constant value cell is
                        // read-only.
                        e.Cancel = m_colValName.Visible && !rule.ParamValue.IsConstance;
                    }
                }
            }
        }

        /// <summary>
        /// After a new attribute is chosen, UpdateRow resolves it again and picks a new editor. The
        /// existing value in the cell is not changed.
        /// </summary>
        void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column == m_colAttrType)
            {
                QuadriFeatureTypeItem fType = (QuadriFeatureTypeItem)m_cbxResultFeatureType.GetSelectedDataRow();
                if (fType != null)
                {
                    AFPCreateFeatureAttributeRuleRow rule = (AFPCreateFeatureAttributeRuleRow)m_attrRulesView.FocusedRowObject;
                    UpdateRow(rule, fType.AttributeTypes);
                }
            }
        }

        void OnValidateValue(object sender, BaseContainerValidateEditorEventArgs e)
        {
            GridColumn col = m_attrRulesView.FocusedColumn;
            // Rows without a resolved attribute are not validated; their value cell cannot be
            // opened anyway.
            AFPCreateFeatureAttributeRuleRow rule = (AFPCreateFeatureAttributeRuleRow)m_attrRulesView.FocusedRowObject;
            if (rule.At == null)
                return;

            // Enum values are limited by their lookup, so only free-typed constants need checking
            // against the attribute.
            if (col == m_colVal && !rule.At.IsEnumAttribute)
            {
                // a const value
                Utils.ValidateAttributeValue(rule.At, e);
            }
        }

        /// <summary>
        /// Grays exactly the cells that OnShowingEditor refuses to open, so the look matches what
        /// can be edited.
        /// </summary>
        void OnRowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Runs for each cell paint, so the colour follows the row's current At and parameter
            // choice.
            GridColumn col = e.Column;
            if (m_attrRulesView.IsNewItemRow(e.RowHandle))
            {
                if (col != m_colAttrType)
                {
                    e.Appearance.BackColor = Color.LightGray;
                }
            }
            else
            {
                if (col != m_colAttrType)
                {
                    AFPCreateFeatureAttributeRuleRow rule = (AFPCreateFeatureAttributeRuleRow)m_attrRulesView.GetRow(e.RowHandle);
                    if (rule.At == null)
                    {
                        e.Appearance.BackColor = Color.LightGray;
                        return;
                    }

                    if (col == m_colVal && m_colValName.Visible && !rule.ParamValue.IsConstance)
                    {
                        e.Appearance.BackColor = Color.LightGray;
                    }
                }
            }
        }

        void m_btnSetValueList_Click(object sender, EventArgs e)
        {
            QuadriFeatureTypeItem fType = (QuadriFeatureTypeItem)m_cbxResultFeatureType.GetSelectedDataRow();
            if (fType == null)
                return;

            // Nothing opens without a selected feature type. The list is replaced only when that
            // dialog returns OK, and reaches the rule with this dialog's OK.
            AFPUpdateGenericPropertiesForm f = new AFPUpdateGenericPropertiesForm(m_nameValues ?? m_Rule.NameValueAttributes);
            if ( f.ShowDialog() == DialogResult.OK)
            {
                m_nameValues = f.NameValueList;
            }
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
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
        /// Designer layout and wiring. The grid has three columns bound to TypeId, Value and
        /// ParamId. Enum editors created at run time join the five designed repository items. The
        /// target combo raises EditValueChanged in buffered mode and also raises Closed when its
        /// popup closes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFPSetValuesOnAttributesRuleEditor));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtRuleName = new System.Windows.Forms.TextBox();
            this.m_txtRuleDesc = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_btnFilter = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_attrRules = new DevExpress.XtraGrid.GridControl();
            this.m_attrRulesView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_colAttrType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_atLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_colVal = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colValName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_valNameLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_dateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.m_timeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit();
            this.m_valueTypeLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_chkUpateAllFT = new System.Windows.Forms.CheckBox();
            this.m_chkAppendToExisting = new System.Windows.Forms.CheckBox();
            this.m_cbxResultFeatureType = new DevExpress.XtraEditors.LookUpEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.m_btnSetValueList = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_attrRules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_attrRulesView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_atLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_valNameLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEdit.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_valueTypeLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cbxResultFeatureType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_txtRuleName
            // 
            resources.ApplyResources(this.m_txtRuleName, "m_txtRuleName");
            this.m_txtRuleName.Name = "m_txtRuleName";
            // 
            // m_txtRuleDesc
            // 
            resources.ApplyResources(this.m_txtRuleDesc, "m_txtRuleDesc");
            this.m_txtRuleDesc.Name = "m_txtRuleDesc";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_btnFilter
            // 
            resources.ApplyResources(this.m_btnFilter, "m_btnFilter");
            this.m_btnFilter.Name = "m_btnFilter";
            this.m_btnFilter.UseVisualStyleBackColor = true;
            this.m_btnFilter.Click += new System.EventHandler(this.m_btnFilter_Click);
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
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.m_attrRules);
            this.panel1.Controls.Add(this.m_chkUpateAllFT);
            this.panel1.Controls.Add(this.m_chkAppendToExisting);
            this.panel1.Controls.Add(this.m_cbxResultFeatureType);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.m_txtRuleName);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.m_txtRuleDesc);
            this.panel1.Name = "panel1";
            // 
            // m_attrRules
            // 
            resources.ApplyResources(this.m_attrRules, "m_attrRules");
            this.m_attrRules.MainView = this.m_attrRulesView;
            this.m_attrRules.Name = "m_attrRules";
            this.m_attrRules.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_atLookup,
            this.m_valNameLookup,
            this.m_dateEdit,
            this.m_timeEdit,
            this.m_valueTypeLookup});
            this.m_attrRules.UseEmbeddedNavigator = true;
            this.m_attrRules.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_attrRulesView});
            // 
            // m_attrRulesView
            // 
            this.m_attrRulesView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_colAttrType,
            this.m_colVal,
            this.m_colValName});
            this.m_attrRulesView.GridControl = this.m_attrRules;
            this.m_attrRulesView.Name = "m_attrRulesView";
            this.m_attrRulesView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
            this.m_attrRulesView.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
            this.m_attrRulesView.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
            this.m_attrRulesView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.m_attrRulesView.OptionsView.ShowGroupPanel = false;
            this.m_attrRulesView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnRowCellStyle);
            this.m_attrRulesView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.OnCustomCellEditor);
            this.m_attrRulesView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnShowingEditor);
            this.m_attrRulesView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnCellValueChanged);
            this.m_attrRulesView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.OnValidateValue);
            // 
            // m_colAttrType
            // 
            resources.ApplyResources(this.m_colAttrType, "m_colAttrType");
            this.m_colAttrType.ColumnEdit = this.m_atLookup;
            this.m_colAttrType.FieldName = "TypeId";
            this.m_colAttrType.Name = "m_colAttrType";
            // 
            // m_atLookup
            // 
            resources.ApplyResources(this.m_atLookup, "m_atLookup");
            this.m_atLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_atLookup.Buttons"))))});
            this.m_atLookup.DisplayMember = "Name";
            this.m_atLookup.Name = "m_atLookup";
            this.m_atLookup.ValueMember = "Id";
            // 
            // m_colVal
            // 
            resources.ApplyResources(this.m_colVal, "m_colVal");
            this.m_colVal.FieldName = "Value";
            this.m_colVal.Name = "m_colVal";
            // 
            // m_colValName
            // 
            resources.ApplyResources(this.m_colValName, "m_colValName");
            this.m_colValName.ColumnEdit = this.m_valNameLookup;
            this.m_colValName.FieldName = "ParamId";
            this.m_colValName.Name = "m_colValName";
            // 
            // m_valNameLookup
            // 
            resources.ApplyResources(this.m_valNameLookup, "m_valNameLookup");
            this.m_valNameLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_valNameLookup.Buttons"))))});
            this.m_valNameLookup.DisplayMember = "DisplayName";
            this.m_valNameLookup.Name = "m_valNameLookup";
            this.m_valNameLookup.ValueMember = "Id";
            // 
            // m_dateEdit
            // 
            resources.ApplyResources(this.m_dateEdit, "m_dateEdit");
            this.m_dateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_dateEdit.Buttons"))))});
            this.m_dateEdit.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_dateEdit.CalendarTimeProperties.Buttons"))))});
            this.m_dateEdit.Name = "m_dateEdit";
            // 
            // m_timeEdit
            // 
            resources.ApplyResources(this.m_timeEdit, "m_timeEdit");
            this.m_timeEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_timeEdit.Buttons"))))});
            this.m_timeEdit.Name = "m_timeEdit";
            // 
            // m_valueTypeLookup
            // 
            this.m_valueTypeLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_valueTypeLookup.Buttons"))))});
            this.m_valueTypeLookup.Name = "m_valueTypeLookup";
            // 
            // m_chkUpateAllFT
            // 
            resources.ApplyResources(this.m_chkUpateAllFT, "m_chkUpateAllFT");
            this.m_chkUpateAllFT.Name = "m_chkUpateAllFT";
            this.m_chkUpateAllFT.UseVisualStyleBackColor = true;
            // 
            // m_chkAppendToExisting
            // 
            resources.ApplyResources(this.m_chkAppendToExisting, "m_chkAppendToExisting");
            this.m_chkAppendToExisting.Name = "m_chkAppendToExisting";
            this.m_chkAppendToExisting.UseVisualStyleBackColor = true;
            // 
            // m_cbxResultFeatureType
            // 
            resources.ApplyResources(this.m_cbxResultFeatureType, "m_cbxResultFeatureType");
            this.m_cbxResultFeatureType.Name = "m_cbxResultFeatureType";
            this.m_cbxResultFeatureType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_cbxResultFeatureType.Properties.Buttons"))))});
            this.m_cbxResultFeatureType.Properties.EditValueChangedDelay = 500;
            this.m_cbxResultFeatureType.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.m_cbxResultFeatureType.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.m_cbxResultFeatureType_Closed);
            this.m_cbxResultFeatureType.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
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
            // m_btnSetValueList
            // 
            resources.ApplyResources(this.m_btnSetValueList, "m_btnSetValueList");
            this.m_btnSetValueList.Name = "m_btnSetValueList";
            this.m_btnSetValueList.UseVisualStyleBackColor = true;
            this.m_btnSetValueList.Click += new System.EventHandler(this.m_btnSetValueList_Click);
            // 
            // AFPSetValuesOnAttributesRuleEditor
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(243, 243, 247);
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_btnSetValueList);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_btnFilter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AFPSetValuesOnAttributesRuleEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AFPSetValuesOnAttributesRuleEditor_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_attrRules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_attrRulesView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_atLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_valNameLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEdit.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_valueTypeLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cbxResultFeatureType.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
