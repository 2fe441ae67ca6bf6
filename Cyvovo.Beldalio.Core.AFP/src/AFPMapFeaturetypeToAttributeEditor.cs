/*
 * A WinForms dialog for editing a rule that maps feature types to attribute values, shown as a
 * grid with one row per feature type and attribute pair. The constructor copies the rule's name
 * and description and binds an empty row list to the grid. Load fills the two lookup sources from
 * the model and then expands each stored feature type entry into rows. Grid events chain together:
 * picking a feature type resets the row and rebuilds its attribute filter, picking an attribute
 * type resolves the value editor, and editing is blocked until the earlier column is set. OK
 * checks the input and rebuilds the rule's entry list from the rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.UI.SystemEditor;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;

namespace Cyvovo.Beldalio.Core.AFP
{
	public partial class AFPMapFeaturetypeToAttributeEditor : Form
	{
	    private QuadriModel m_Model = null;
	    private AFPMapFeaturetypeToAttributeRule m_Rule;

	    /// <summary>
	    /// Lookup editors for enum attributes, keyed by attribute type id, so rows sharing an
	    /// attribute type reuse one editor and each editor is added to the grid's RepositoryItems
	    /// only once.
	    /// </summary>
	    private Dictionary<int, RepositoryItem> m_editorCache = new Dictionary<int, RepositoryItem>();

	    /// <summary>
	    /// Rows are copied back into m_Rule only by UpdateData, so closing with Cancel leaves the
	    /// rule's entry list unchanged.
	    /// </summary>
	    private BindingList<AFPMapFeatureAttributeRuleRow> m_editingARules =
	        new BindingList<AFPMapFeatureAttributeRuleRow>();
	    
		public AFPMapFeaturetypeToAttributeEditor(QuadriModel model, AFPMapFeaturetypeToAttributeRule rule)
		{
			InitializeComponent();
		    m_Rule = rule;
		    m_Model = model;
            m_txtRuleName.Text = m_Rule.Name;
            m_txtRuleDesc.Text = m_Rule.Description;

		    m_atLookup.Columns.Add(new LookUpColumnInfo("Name")
		                               {
		                                   AllowSort = DefaultBoolean.True,
		                                   SortOrder = DevExpress.Data.ColumnSortOrder.Ascending
		                               });
            m_ftLookup.Columns.Add(new LookUpColumnInfo("Name")
            {
                AllowSort = DefaultBoolean.True,
                SortOrder = DevExpress.Data.ColumnSortOrder.Ascending
            });

		    m_editingARules.AllowEdit = true;
		    m_editingARules.AllowNew = true;
		    m_editingARules.AllowRemove = true;
		    m_ftAttrRules.DataSource = m_editingARules;

		    // For a read-only rule the grid can still be edited, but OK is disabled, so nothing is
		    // written back from this dialog.
		    m_btnOk.Enabled = !m_Rule.IsReadOnly;
		}

	    private void AFPMapFeaturetypeToAttributeEditor_Load(object sender, EventArgs e)
	    {
            // The lookup sources must be filled before the entries, because LoadAttribueTypeRow
            // merges each row's attribute types into the existing m_atLookup source.
            LoadFeatureTypeAttributeGrid();

            LoadEntries();
	    }

        private void LoadFeatureTypeAttributeGrid()
        {
            if (m_Model == null) return;

            var ftSorted = from t in m_Model.Project.FeatureTypes.Values orderby t.Name select t;
            List<QuadriFeatureTypeItem> ftItems = new List<QuadriFeatureTypeItem>();
            foreach (QuadriFeatureTypeItem ft in ftSorted)
            {
                ftItems.Add(ft);
            }
            m_ftLookup.DataSource = ftItems;

            var atDict = m_Model.Project.AttributeTypes;
            List<QuadriAttributeType> atItems = new List<QuadriAttributeType>();
            foreach (var pair in atDict)
            {
                var at = pair.Value;
                // Null, Text and the geometry types are left out of the lookup;
                // LoadAttribueTypeRow leaves out the same set, so the two lists stay consistent.
                if (at.ValueType == QuadriAttributeValueType.Null
                    || at.ValueType == QuadriAttributeValueType.Polygon
                    || at.ValueType == QuadriAttributeValueType.Polyline
                    || at.ValueType == QuadriAttributeValueType.Text
                    || at.ValueType == QuadriAttributeValueType.Point )
                    continue;
                atItems.Add(at);
            }
            m_atLookup.DataSource = atItems;
            // User will edit this grid, so take care of the filter.
        }

        private void LoadEntries()
        {
            if (m_Rule == null) return;
            // An empty rule returns before Clear, leaving the grid with the empty list bound in
            // the constructor.
            if (m_Rule.FeaturetypeAttributeRules.Count <= 0) return;
            if (m_Model == null) return;

            var ftDict = m_Model.Project.FeatureTypes;

            m_editingARules.Clear();
            foreach (var rule in m_Rule.FeaturetypeAttributeRules)
            {
                QuadriFeatureTypeItem ft = ftDict[rule.FeatureTypeID];

                foreach (var r in rule.AttributeMappingValue)
                {
                    AFPMapFeatureAttributeRuleRow row = new AFPMapFeatureAttributeRuleRow();
                    row.FeatureTypeId = rule.FeatureTypeID;
                    row.Ft = ft;
                    row.AttributeTypeId = r.TypeId;
                    row.Value = r.Value;
                    m_editingARules.Add(row);
                    // Each loaded row gets its attribute filter first, then its At and value
                    // editor, as if the user had picked both columns.
                    LoadAttribueTypeRow(row);
                    UpdateValueRow(row);
                }
            }
        }

        /// <summary>
        /// Collects the attribute types allowed for the row's feature type, merges them into the
        /// lookup shared by all rows, and stores them as a filter on the row; for ids 3 and 7 the
        /// filter is "Id in (3,7)".
        /// </summary>
        private void LoadAttribueTypeRow(AFPMapFeatureAttributeRuleRow row)
        {
            if (row == null) return;

            // first, load att type, without filter.
            if (row.Ft == null) return;
            var ftAttrSet = row.Ft.AttributeTypes;
            if (ftAttrSet == null) return;
            List<QuadriAttributeType> atItems = new List<QuadriAttributeType>();
            for (int i = 0; i < ftAttrSet.Count; ++i)
            {
                var at = ftAttrSet[i];
                if (at.ValueType == QuadriAttributeValueType.Null
                    || at.ValueType == QuadriAttributeValueType.Polygon
                    || at.ValueType == QuadriAttributeValueType.Polyline
                    || at.ValueType == QuadriAttributeValueType.Text
                    || at.ValueType == QuadriAttributeValueType.Point)
                    continue;
                atItems.Add(at);
            }
            // The lookup source is shared by every row, so it is merged with ids compared for
            // equality rather than replaced; replacing it would lose the display names of other
            // rows' attribute ids.
            var existingDataSource = m_atLookup.DataSource as List<QuadriAttributeType> ;
            if (existingDataSource == null)
            {
                m_atLookup.DataSource = atItems;
            }
            else
            {
                m_atLookup.DataSource = Util.Union<QuadriAttributeType>(existingDataSource, atItems,
                                                                        ((at1, at2) => at1.Id == at2.Id));
            }

            // then, update filter
            string filter = string.Join(",", from at in atItems select at.Id);
            filter = string.Format(@"Id in ({0})", filter);
            row.Filter = filter;
        }

	    /// <summary>
	    /// Blocks editing the attribute column until a feature type is set, and the value column
	    /// until an attribute type has been resolved.
	    /// </summary>
	    private void OnShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
	    {
	        GridColumn focusedFunc = m_ftAttrRulesView.FocusedColumn;
	        var row = (AFPMapFeatureAttributeRuleRow) m_ftAttrRulesView.FocusedRowObject;
	        if ( row == null ) return;

            if (focusedFunc == m_colAttrType)
            {
                e.Cancel = row.Ft == null;
            }
            if (focusedFunc == m_colVal)
            {
                e.Cancel = row.At == null;
            }
	    }

        private void OnRowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // The feature type cell is never greyed; other cells go grey while the row has no
            // feature type, matching the cells OnShowingEditor blocks.
            if ( e.Column == m_colFType ) return;
            var row = (AFPMapFeatureAttributeRuleRow)m_ftAttrRulesView.GetRow(e.RowHandle);
            if ( row == null) return;

            if ( row.Ft == null )
            {
                e.Appearance.BackColor = Color.LightGray;
            }
        }

    private void OnCustomCellEditor(object sender, CustomRowCellEditEventArgs e)
    {
        var row = (AFPMapFeatureAttributeRuleRow) m_ftAttrRulesView.GetRow(e.RowHandle);
        if (row == null) return;
      
        // The value column has no ColumnEdit of its own, so rows without an editor use the grid's
        // default editor.
        if (e.Column == m_colVal && row.Editor != null )
        {
            e.RepositoryItem = row.Editor;
        }
    }

    private void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      // The focused row is taken as the changed row rather than the row from e.RowHandle.
      AFPMapFeatureAttributeRuleRow row = (AFPMapFeatureAttributeRuleRow) m_ftAttrRulesView.FocusedRowObject;

        // Pick feature Type
      if ( e.Column == m_colFType )
      {
        // An id of 0 is treated as no selection.
        if ( row.FeatureTypeId == 0 ) return;
        QuadriFeatureTypeItem ft = null;
        m_Model.Project.FeatureTypes.TryGetValue(row.FeatureTypeId, out ft);
        if ( ft == null ) return;

        row.Ft = ft;
        // A new feature type may not own the old attribute type, so the attribute, At and editor
        // are cleared; the value is kept.
        row.AttributeTypeId = 0;
        row.At = null;
        row.Editor = null;
        LoadAttribueTypeRow(row);
      }

      if (e.Column == m_colAttrType)
      {
        if ( row.AttributeTypeId == 0 ) return;
        // The attribute is looked up among the row's feature type attributes, not among all
        // project attribute types.
        var at = row.Ft.AttributeTypes.Find(row.AttributeTypeId);
        if ( at == null ) return;

        row.At = at;
        UpdateValueRow(row);
      }
    }

    private void OnValidateValue(object sender, BaseContainerValidateEditorEventArgs e)
    {
        GridColumn focusedFunc = m_ftAttrRulesView.FocusedColumn;
        var row = (AFPMapFeatureAttributeRuleRow)m_ftAttrRulesView.FocusedRowObject;
        if ( row.At == null ) return;

        // Enum values come from a lookup list, so only free-entry values go through
        // ValidateAttributeValue.
        if ( focusedFunc == m_colVal && !row.At.IsEnumAttribute )
        {
            Utils.ValidateAttributeValue(row.At, e);
        }
    }

        private void OnAttributeFilter(object sender, PopupFilterEventArgs e)
        {
            AFPMapFeatureAttributeRuleRow row = (AFPMapFeatureAttributeRuleRow)m_ftAttrRulesView.FocusedRowObject;
            // With no filter the popup shows the whole merged attribute list.
            if (!string.IsNullOrEmpty(row.Filter))
            {
                e.Criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse(row.Filter, new object[0]);
            }
        }



        private void UpdateValueRow(AFPMapFeatureAttributeRuleRow rule)
        {
            if (rule.Ft == null) return;
            var atSet = rule.Ft.AttributeTypes;
            // At is always re-resolved from the feature type; if the id is not found At becomes
            // null and the editor is left as it was.
            rule.At = atSet.Find(rule.AttributeTypeId);
            if ( rule.At != null )
            {
                if (rule.At.IsEnumAttribute)
                {
                    // TryGetValue writes straight into rule.Editor, so a cache hit is the whole
                    // assignment.
                    if (!m_editorCache.TryGetValue(rule.AttributeTypeId, out rule.Editor))
                    {
                        RepositoryItemLookUpEdit editor = new RepositoryItemLookUpEdit();
                        List<KeyValuePair<string, string>> enumItems = new List<KeyValuePair<string, string>>();
                        foreach (QuadriEnumValue v in rule.At.LegalValues)
                        {
                            // The key is the enum id as a string and becomes the stored cell
                            // value; the display text is the enum value's ToString.
                            enumItems.Add(new KeyValuePair<string, string>(v.Id.ToString(), v.ToString()));
                        }
                        editor.DisplayMember = "Value";
                        editor.ValueMember = "Key";
                        editor.DataSource = enumItems;

                        rule.Editor = editor;
                        this.m_ftAttrRules.RepositoryItems.Add(editor);
                        this.m_editorCache.Add(rule.AttributeTypeId, editor);
                    }
                }else {
                    switch (rule.At.ValueType)
                    {
                        case QuadriAttributeValueType.DateTime:
                        case QuadriAttributeValueType.Date:
                            rule.Editor = m_dateEdit;
                            break;
                        case QuadriAttributeValueType.TimeOfDay:
                            rule.Editor = m_timeEdit;
                            break;
                        default:
                            // A null editor makes OnCustomCellEditor fall back to the grid's
                            // default editor for the value cell.
                            rule.Editor = null;
                            break;
                    }
                }
            }
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // Check name not empty, warn user if not
            if (string.IsNullOrEmpty(m_txtRuleName.Text))
            {
                Utils.InformError(Properties.Resources.APFUI_InvalidName, m_txtRuleName);
                return;
            }
            // Name and description are written to the rule before the row check, so they stay
            // applied when that check returns early.
            m_Rule.Name = m_txtRuleName.Text;
            m_Rule.Description = m_txtRuleDesc.Text;

            // check rules not empty
            if (m_editingARules.Count == 0)
            {
                Utils.InformError(Properties.Resources.AFPUI_InvalidInput, m_ftAttrRules);
                return;
            }
            // UpdateData runs only after both checks pass, and the dialog result is set only after
            // it finishes.
            UpdateData();
            DialogResult = DialogResult.OK;
        }

        public void UpdateData()
        {
            // Rows without a feature type or attribute type are dropped. Rows are grouped by
            // feature type id in row order, so rows (5,a), (9,b), (5,c) give two entries: 5 with a
            // and c, then 9 with b. Duplicate attributes in one group are kept.
            m_Rule.FeaturetypeAttributeRules.Clear();
            bool existFlag = false;
            foreach (AFPMapFeatureAttributeRuleRow ruleRow in m_editingARules)
            {
                if (ruleRow.Ft == null) continue;
                if (ruleRow.At == null) continue;

                // if ft already exist, append to the existing rule.
                existFlag = false;
                for (int i = 0; i < m_Rule.FeaturetypeAttributeRules.Count; ++i)
                {
                    MapFeaturetypeToAttributeType oldRule = m_Rule.FeaturetypeAttributeRules[i];
                    if (oldRule.FeatureTypeID == ruleRow.FeatureTypeId)
                    {
                        AFPCreateFeatureAttributeRule newRule = new AFPCreateFeatureAttributeRule();
                        newRule.TypeId = ruleRow.AttributeTypeId;
                        // Values are stored as strings; Convert.ToString turns a null value into
                        // an empty string.
                        newRule.Value = Convert.ToString(ruleRow.Value);
                        oldRule.AttributeMappingValue.Add(newRule);
                        existFlag = true;
                        break;
                    }
                }

                if (!existFlag)
                {
                    // the ft doesn't exist, create new.
                    MapFeaturetypeToAttributeType newFtRule = new MapFeaturetypeToAttributeType();
                    newFtRule.FeatureTypeID = ruleRow.FeatureTypeId;
                    AFPCreateFeatureAttributeRule newAtRule = new AFPCreateFeatureAttributeRule();
                    newAtRule.TypeId = ruleRow.AttributeTypeId;
                    newAtRule.Value = Convert.ToString(ruleRow.Value);
                    newFtRule.AttributeMappingValue.Add(newAtRule);
                    m_Rule.FeaturetypeAttributeRules.Add(newFtRule);
                }
            }
        }
    }
}
