/*
 * A modal dialog that edits an AFPCopyValueFromMother rule in place. The constructor fills the
 * mother-type lookup, copies the rule's attribute ids into a bindable list that the grid edits,
 * and loads the name, description and checkbox. Picking a mother type refills the grid's attribute
 * lookup with that type's copyable attributes. OK validates the inputs, writes them back into the
 * rule and closes with DialogResult.OK. Cancel closes without touching the rule.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
    public partial class AFPCopyValueFromMotherEditor : Form
    {
        public AFPCopyValueFromMotherEditor(QuadriModel model, AFPCopyValueFromMother rule)
        {
            m_rule = rule;
            m_model = model;

            // Controls must exist before LoadResultFeatureType configures and preselects the
            // mother lookup.
            InitializeComponent();
            LoadResultFeatureType();

            // Each id is wrapped in an object so the grid column bound to Id can edit it through
            // the BindingList.
            foreach (int attrId in rule.AttrsToCopy)
                m_attrTypeIds.Add(new AttributeTypeId(attrId));
            m_txtRuleName.Text = rule.Name;
            m_txtRuleDesc.Text = rule.Description;

            // These flags let the grid's bottom new-item row and its navigator add and remove
            // rows. BindingList creates a new row with the parameterless constructor, so it starts
            // with Id 0.
            m_attrTypeIds.AllowNew = true;
            m_attrTypeIds.AllowEdit = true;
            m_attrTypeIds.AllowRemove = true;

            m_attrTypesToCopy.DataSource = m_attrTypeIds;
            m_chkApplyForAllType.Checked = rule.ApplyForAllType;
        }

        private void LoadResultFeatureType()
        {
            // Offers only concrete, writable feature types whose names do not start with "_" or
            // "-", sorted by name.
            var features = (from QuadriFeatureTypeItem feature
                    in m_model.Project.FeatureTypes.Values.OrderBy(t => t.Name)
                            where !feature.IsAbstract && !feature.IsReadOnly
                            && !feature.Name.StartsWith("_") && !feature.Name.StartsWith("-")
                            select feature)
                            .ToList();
            m_motherFeatures.Properties.DisplayMember = "Name";
            m_motherFeatures.Properties.ValueMember = "FeatureTypeId";
            m_motherFeatures.Properties.Columns.Add(new LookUpColumnInfo()
            {
                FieldName = "Name",
                SortOrder = DevExpress.Data.ColumnSortOrder.Ascending,
                AllowSort = DevExpress.Utils.DefaultBoolean.True
            });

            m_motherFeatures.Properties.DataSource = features;

            // Preselects the rule's current mother type. The lookup matches it against
            // FeatureTypeId, its ValueMember.
            m_motherFeatures.EditValue = m_rule.MotherTypeId;
        }

        private void OnMotherFeatureTypeChanged(object sender, EventArgs e)
        {
            // A cleared selection or an unknown type id returns early, so the attribute lookup
            // keeps its previous list.
            if (m_motherFeatures.EditValue == null) return;

            int featureTypeId = (int)m_motherFeatures.EditValue;

            QuadriFeatureTypeItem featureType;
            if (!m_model.Project.FeatureTypes.TryGetValue(featureTypeId, out featureType)) return;

            var attrTypes = featureType.AttributeTypes;
            int count = attrTypes.Count;

            var lst = new System.Collections.Generic.List<QuadriAttributeType>();
            for (int i = 0; i < count; i++)
            {
                var attrs = attrTypes[i];
                var vtype = attrs.ValueType;
                // The two tests exclude each other, so each attribute is added at most once.
                // IdList attributes are kept only when Utils.IsAttributeNameValueList accepts
                // them, and SegmentLink, StyleSheet and CustomId attributes are never kept.
                if (QuadriAttributeValueType.IdList == vtype && Utils.IsAttributeNameValueList(attrs.Id))
                    lst.Add(attrs);
                if (QuadriAttributeValueType.IdList != vtype &&
                   QuadriAttributeValueType.SegmentLink != vtype &&
                   QuadriAttributeValueType.StyleSheet != vtype &&
                   QuadriAttributeValueType.CustomId != vtype)
                    lst.Add(attrs);
            }

            // Columns are set up on the first call only; later type changes just swap the
            // DataSource.
            if (m_atLookup.Columns.Count == 0)
            {
                m_atLookup.Columns.Add(new LookUpColumnInfo()
                {
                    FieldName = "Name",
                    SortOrder = DevExpress.Data.ColumnSortOrder.Ascending,
                    AllowSort = DevExpress.Utils.DefaultBoolean.True
                });
                m_atLookup.DisplayMember = "Name";
                m_atLookup.ValueMember = "Id";
            }
            m_atLookup.DataSource = lst;
        }

        private QuadriModel m_model;
        private AFPCopyValueFromMother m_rule;

        private BindingList<AttributeTypeId> m_attrTypeIds = new BindingList<AttributeTypeId>();

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(m_txtRuleName.Text))
            {
                Utils.InformError(Resources.APFUI_InvalidName, m_txtRuleName);
                return;
            }
            if (m_motherFeatures.EditValue == null)
            {
                Utils.InformError(Resources.SelectMotherType, m_motherFeatures);
                return;
            }

            if (m_attrTypeIds.Count == 0)
            {
                Utils.InformError(Resources.SelectAttributes, m_attrTypesToCopy);
                return;
            }
            m_rule.Name = m_txtRuleName.Text;
            m_rule.Description = m_txtRuleDesc.Text;
            m_rule.ApplyForAllType = m_chkApplyForAllType.Checked;

            m_rule.MotherTypeId = (int)m_motherFeatures.EditValue;
            // Clearing first makes AttrsToCopy match the grid rows exactly, in row order.
            m_rule.AttrsToCopy.Clear();

            foreach (var attrTypeId in m_attrTypeIds)
                m_rule.AttrsToCopy.Add(attrTypeId.Id);

            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private class AttributeTypeId
        {
            public AttributeTypeId(int id)
            {
                Id = id;
            }
            public AttributeTypeId()
            {
                Id = 0;
            }

            public int Id { get; set; }
        }
    }
}
