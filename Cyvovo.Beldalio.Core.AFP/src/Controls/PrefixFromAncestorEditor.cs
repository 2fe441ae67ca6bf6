/*
 * Edits a prefix taken from an ancestor's attribute. The lookup lists the attribute objects passed
 * to the constructor, a text box holds the delimiter and a check box holds the ignore flag. Each
 * lookup entry is keyed by one combined FtIdAtId value, so loading and saving convert between that
 * key and the prefix's separate feature type and attribute type ids.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP.Controls
{
    public partial class PrefixFromAncestorEditor : UserControl, IPrefixForNumberingEditor
    {
        public PrefixFromAncestorEditor(List<AFPAttributeFeatureObj> allAts)
        {
            InitializeComponent();

            m_lkMotherAttr.Properties.DataSource = allAts;
            m_lkMotherAttr.Properties.DisplayMember = "Name";
            m_lkMotherAttr.Properties.ValueMember = "FtIdAtId";
            m_lkMotherAttr.Properties.ShowHeader = false;
            m_lkMotherAttr.Properties.Columns.Add(
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name")
                    { AllowSort = DevExpress.Utils.DefaultBoolean.True, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
        }

        #region IPrefixForNumberingEditor Members

        public bool IsValid
        {
            get { return m_lkMotherAttr.GetSelectedDataRow() is AFPAttributeFeatureObj; }
        }


        public void LoadPrefix(PrefixForNumbering prefix)
        {
            PrefixFromAncestor p = prefix as PrefixFromAncestor;
            if (p != null)
            {
                m_chkIgnoreMotherFT.Checked = p.IgnoreFeatureType;
                m_txtPrefixDelimiter.Text = p.Delimiter;
                // MakeFtIdAtId builds the same combined key that the lookup uses as ValueMember,
                // so assigning it to EditValue selects the matching entry. A zero key leaves the
                // lookup unselected.
                long id = AFPAttributeFeatureObj.MakeFtIdAtId(p.FeatureTypeId, p.AttributeTypeId);
                if (id != 0L) { m_lkMotherAttr.EditValue = id; }
            }
        }

        public PrefixForNumbering SavePrefix(PrefixForNumbering prefix)
        {
            AFPAttributeFeatureObj selAt = m_lkMotherAttr.GetSelectedDataRow() as AFPAttributeFeatureObj;
            // With no attribute selected nothing is saved and null is returned. An argument that
            // is not a PrefixFromAncestor is replaced by a new instance instead of being changed.
            if (selAt == null) { return null; }
            PrefixFromAncestor p = prefix as PrefixFromAncestor;
            if (p == null) { p = new PrefixFromAncestor(); }
            p.IgnoreFeatureType = m_chkIgnoreMotherFT.Checked;
            p.FeatureTypeId = selAt.FeaturetypeId;
            p.AttributeTypeId = selAt.AttrTypeId;
            p.IgnoreFeatureType = m_chkIgnoreMotherFT.Checked;
            p.Delimiter = m_txtPrefixDelimiter.Text;
            return p;
        }

        #endregion
    }
}
