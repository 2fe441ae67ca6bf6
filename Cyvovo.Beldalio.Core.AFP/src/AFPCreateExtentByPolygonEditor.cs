/*
 * Edits a rule that builds extents from polygon features. The constructor copies the rule's name,
 * description, edit flag, feature type ids and attribute map into the controls, and the OK handler
 * writes them back only after its checks pass. Picking a polygon or result feature type reloads
 * the attribute choices of the grid's source or destination column. The grid edits a binding list
 * of id pairs, which is turned back into the rule's map on OK. When showSelLinkSeq is true, the
 * polygon type picker is hidden and a button instead takes the model's current feature selection
 * as the net element query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq; 
using System.Windows.Forms;
using Cyvovo.Core;
using Cyvovo.Core.Selection;
using Cyvovo.Beldalio.Core.Math;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Core.UI.UserControls;

namespace Cyvovo.Beldalio.Core.AFP
{
    public partial class AFPCreateExtentByPolygonEditor : Form
    {
        /// <summary>
        /// One grid row pairing a source attribute type id with a destination one; 0 means not
        /// chosen yet.
        /// </summary>
        private class AttributeMapping
        {
            public int SrcId { get; set; }
            public int DstId { get; set; }

            public AttributeMapping() : this(0, 0) { }

            public AttributeMapping(int srcId, int dstId)
            {
                SrcId = srcId;
                DstId = dstId;
            }

            /// <summary>
            /// A row counts only when both ids are non-zero, so a half-filled new row such as (5,
            /// 0) is dropped on OK.
            /// </summary>
            public bool IsValid
            {
                get { return SrcId != 0 && DstId != 0; }
            }
        }

        private AFPCreateExtentByPolygon m_rule;
        private QuadriModel m_model;
        /// <summary>
        /// Bound to the grid, so edits land here and reach the rule only when OK is clicked.
        /// </summary>
        private BindingList<AttributeMapping> m_attrTable = new BindingList<AttributeMapping>();
        /// <summary>
        /// Stays null unless showSelLinkSeq is true; OK writes the query to the rule only when this
        /// is set.
        /// </summary>
        private QuadriSelection m_netSel;

        public AFPCreateExtentByPolygonEditor(AFPCreateExtentByPolygon rule, QuadriModel model, bool showSelLinkSeq)
        {
            m_rule = rule;
            m_model = model;
            InitializeComponent();
            m_txtRuleDesc.Text = rule.Description;
            m_txtRuleName.Text = rule.Name;
            // The CheckedChanged handler is already wired, so a true value here also disables the
            // result picker and the grid.
            m_chbModifyInputFeature.Checked = rule.IsEditPolygonFeature;
            
            // Must run after InitializeComponent: setting the pickers' EditValue fires
            // EditValueChanged, which loads the grid columns' attribute lookups.
            LoadFeatureTypes();
            
            m_attrTable.AllowEdit = true;
            m_attrTable.AllowRemove = true;
            m_attrTable.AllowEdit = true;

            // The list is filled before binding so the grid shows the existing mappings from the
            // start.
            LoadAttributeTable();
            m_mappingTable.DataSource = m_attrTable;

            m_lblFeatureWithPolygon.Visible = !showSelLinkSeq;
            m_polygonFTLookup.Visible = !showSelLinkSeq;
            m_btnSelNetElements.Visible = showSelLinkSeq;

            if (showSelLinkSeq)
            {
                if (m_rule.NetElementQuery != null)
                {
                    // A copy is kept, and the rule receives a query only when OK is clicked.
                    m_netSel = m_rule.NetElementQuery.Clone() as QuadriSelection;
                }
                else
                {
                    m_netSel = new QuadriSelection();
                }

                UpdateSelLinkSeq();
            }
        }

        private void LoadAttributeTable()
        {
            m_attrTable.Clear();

            foreach (var kv in m_rule.MapAttributes)
            {
                m_attrTable.Add(new AttributeMapping(kv.Key, kv.Value));
            }
        }

        /// <summary>
        /// Time, Text and IdReference attributes cannot be mapped; every other value type is
        /// offered.
        /// </summary>
        private bool IsSupportedAt(QuadriAttributeType at)
        {
            var vt = at.ValueType;
            return vt != QuadriAttributeValueType.Time && vt != QuadriAttributeValueType.Text && vt != QuadriAttributeValueType.IdReference;
        }

        /// <summary>
        /// The data source is cleared first, so an unknown feature type id leaves the lookup empty,
        /// and the finally block still ends the update on that early return. Columns are set up
        /// only on the first load, so repeated calls do not stack extra Name columns.
        /// </summary>
        private void LoadLookup(DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit lookupEditor, int fTypeId)
        {
            try
            {
                lookupEditor.BeginUpdate();
                lookupEditor.DataSource = null;

                QuadriFeatureTypeItem featureType;

                if (!m_model.Project.FeatureTypes.TryGetValue(fTypeId, out featureType))
                {
                    return;
                }

                var ats = featureType.AttributeTypes;
                var cnt = ats.Count;
                List<QuadriAttributeType> list = new List<QuadriAttributeType>();

                for (int i = 0; i < cnt; i++)
                {
                    var at = ats[i];

                    if (IsSupportedAt(at))
                    {
                        list.Add(at);
                    }
                }

                if (lookupEditor.Columns.Count == 0)
                {
                    lookupEditor.DisplayMember = "Name";
                    lookupEditor.ValueMember = "Id";
                    lookupEditor.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name") { AllowSort = DevExpress.Utils.DefaultBoolean.True, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
                }

                lookupEditor.DataSource = list;
            }
            finally
            {
                lookupEditor.EndUpdate();
            }
        }

        /// <summary>
        /// Abstract and read-only types, and names starting with '-' or '_', are skipped. A type
        /// passing both wrapper checks is offered in both pickers.
        /// </summary>
        private void LoadFeatureTypes()
        {
            var fTypes = m_model.Project.FeatureTypes;

            List<QuadriFeatureTypeItem> polygonFTs = new List<QuadriFeatureTypeItem>();
            List<QuadriFeatureTypeItem> resultFTs = new List<QuadriFeatureTypeItem>();

            foreach (var ft in fTypes.Values.OrderBy(t => t.Name))
            {
                if (ft.IsAbstract || ft.IsReadOnly)
                    continue;

                // The continue inside this switch moves on to the next feature type in the foreach
                // loop.
                switch (ft.Name[0])
                {
                    case '-':
                    case '_':
                        continue;
                }

                if (CreateExtentByPolygonWrapper.IsPolygonFeatureType(ft))
                {
                    polygonFTs.Add(ft);
                }

                if (CreateExtentByPolygonWrapper.IsLineExtentFeatureType(ft))
                {
                    resultFTs.Add(ft);
                }
            }

            m_polygonFTLookup.Properties.DisplayMember = "Name";
            m_polygonFTLookup.Properties.ValueMember = "FeatureTypeId";
            m_polygonFTLookup.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name") { AllowSort = DevExpress.Utils.DefaultBoolean.True, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
            m_polygonFTLookup.Properties.DataSource = polygonFTs;
            // Setting EditValue fires m_polygonFTLookup_EditValueChanged, which loads the source
            // column's attribute lookup.
            m_polygonFTLookup.EditValue = m_rule.PolygonFeatureTypeId;

            m_resultFTLookup.Properties.DisplayMember = "Name";
            m_resultFTLookup.Properties.ValueMember = "FeatureTypeId";
            m_resultFTLookup.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name") { AllowSort = DevExpress.Utils.DefaultBoolean.True, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
            m_resultFTLookup.Properties.DataSource = resultFTs;
            m_resultFTLookup.EditValue = m_rule.ResultFeatureTypeId;
        }

        /// <summary>
        /// Only the column's choices change; rows already in m_attrTable keep their ids even if the
        /// new type lacks them.
        /// </summary>
        private void m_polygonFTLookup_EditValueChanged(object sender, EventArgs e)
        {
            LoadLookup(m_srcAtLookup, (int)m_polygonFTLookup.EditValue);
        }

        private void m_resultFTLookup_EditValueChanged(object sender, EventArgs e)
        {
            LoadLookup(m_dstAtLookup, (int)m_resultFTLookup.EditValue);
        }

        /// <summary>
        /// The checks run in order (name, polygon type only while its picker is visible, result
        /// type only when the input feature is not edited), and the first failure stops the handler
        /// before the rule is touched. Setting DialogResult to OK closes the dialog.
        /// </summary>
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(m_txtRuleName.Text))
            {
                Utils.InformError(Resources.APFUI_InvalidName, m_txtRuleName);
                return;
            }

            if (m_polygonFTLookup.Visible && Equals(0, m_polygonFTLookup.EditValue))
            {
                Utils.InformError(Resources.AFPCreateExtentByPolygon_InvalidPolygonId, m_polygonFTLookup);
                return;
            }

            if (!m_chbModifyInputFeature.Checked && Equals(0, m_resultFTLookup.EditValue))
            {
                Utils.InformError(Resources.AFPUI_InvalidOutputFeatureType, m_resultFTLookup);
                return;
            }

            if (m_netSel != null)
            {
                m_rule.NetElementQuery = m_netSel;
            }

            m_rule.IsEditPolygonFeature = m_chbModifyInputFeature.Checked;

            m_rule.Name = m_txtRuleName.Text;
            m_rule.Description = m_txtRuleDesc.Text;
            m_rule.PolygonFeatureTypeId = (int)m_polygonFTLookup.EditValue;
            m_rule.ResultFeatureTypeId = (int)m_resultFTLookup.EditValue;

            // The map is rebuilt from scratch, so rows deleted in the grid also disappear from the
            // rule.
            m_rule.MapAttributes.Clear();

            foreach (var map in m_attrTable)
            {
                // Only rows with both ids set are copied. If two rows share a source id, the
                // first one wins.
                if (!m_rule.MapAttributes.ContainsKey(map.SrcId) && map.IsValid)
                {
                    m_rule.MapAttributes.Add(map.SrcId, map.DstId);
                }
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Editing the input feature in place needs no result type or mapping, so both are
        /// disabled; OK skips the result type check in this case too.
        /// </summary>
        private void m_chbModifyInputFeature_CheckedChanged(object sender, EventArgs e)
        {
            m_resultFTLookup.Enabled = !m_chbModifyInputFeature.Checked;
            m_mappingTable.Enabled = !m_chbModifyInputFeature.Checked;
        }

        private void m_btnSelNetElements_Click(object sender, EventArgs e)
        {
            SelectNetElementBySelectedFeature();
        }

        /// <summary>
        /// The net elements are those of the features selected in the model now; the button shows
        /// how many that gives.
        /// </summary>
        private void SelectNetElementBySelectedFeature()
        {
            // Each click builds a new selection for this model and replaces the previous one.
            m_netSel = new QuadriSelection(m_model.ModelId);
            // Only QuadriFeatureItem objects in the current global selection are used; other
            // selected items are ignored.
            m_netSel.FeatureQuery.SetFeatureInstances(SelectManager.Instance.CurrentSelection.AllObjectItems.OfType<QuadriFeatureItem>().Select(f => f.FeatureId));
            UpdateSelLinkSeq();
        }

        /// <summary>
        /// Labels the button with the count of net elements connected to the features the selection
        /// resolves to, for example "(12)"; with no selection it shows "(0)" without querying the
        /// project.
        /// </summary>
        protected void UpdateSelLinkSeq()
        {
            if (m_netSel == null)
            {
                m_btnSelNetElements.Text = Resources.SelectLinkSeqFromFeature + " (0)";
                return;
            }

            var netElem = m_model.Project.GetFeaturesBySelection(m_netSel, m_model.TaskTree, true).GetAllConnectedNetElements();
            m_btnSelNetElements.Text = Resources.SelectLinkSeqFromFeature + " (" + netElem.Count + ")";
        }
    }
}
