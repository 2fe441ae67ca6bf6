/*
 * Edits a restart-number-from-ancestor prefix. A lookup lists the feature types from the
 * constructor's list, keyed by FeatureTypeId, and a check box carries the ignore flag. LoadPrefix
 * copies a stored prefix into the controls, IsValid reports whether a row is chosen, and
 * SavePrefix writes the controls back, returning null when nothing is chosen.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP.Controls
{
    public partial class EmptyPrefixForRestartNumberFromAncestorEditor : UserControl, IPrefixForNumberingEditor
    {
        public EmptyPrefixForRestartNumberFromAncestorEditor(List<QuadriFeatureTypeItem> ds)
        {
            InitializeComponent();

            m_lkMotherAttr.Properties.DisplayMember = "Name";
            m_lkMotherAttr.Properties.ValueMember = "FeatureTypeId";
            // The only column shows Name, sorted ascending, so the list order does not depend on
            // the order of ds.
            m_lkMotherAttr.Properties.Columns.Add(
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name") { 
                    AllowSort = DevExpress.Utils.DefaultBoolean.True, 
                    SortOrder = DevExpress.Data.ColumnSortOrder.Ascending});
            m_lkMotherAttr.Properties.DataSource = ds;
        }

        #region IPrefixForNumberingEditor Members

        public bool IsValid
        {
            get { 
                return m_lkMotherAttr.GetSelectedDataRow() is QuadriFeatureTypeItem; 
            }
        }

        public void LoadPrefix(PrefixForNumbering prefix)
        {
            EmptyPrefixForRestartNumberFromAncestor ep = prefix as EmptyPrefixForRestartNumberFromAncestor;
            if (ep != null)
            {
                m_chkIgnoreMotherFT.Checked = ep.IgnoreFeatureType;
                int id = ep.FeatureTypeId;
                // Zero is treated as no stored feature type and leaves the lookup empty. Any other
                // id selects the row whose FeatureTypeId matches.
                if (id != 0) { m_lkMotherAttr.EditValue = id; }
            }
        }

        public PrefixForNumbering SavePrefix(PrefixForNumbering prefix)
        {
            QuadriFeatureTypeItem ft = m_lkMotherAttr.GetSelectedDataRow() as QuadriFeatureTypeItem;
            if (ft == null) { return null; }
            EmptyPrefixForRestartNumberFromAncestor ep = prefix as EmptyPrefixForRestartNumberFromAncestor;
            // A null argument, or a prefix of another kind, is replaced by a new instance rather
            // than changed.
            if (ep == null) { ep = new EmptyPrefixForRestartNumberFromAncestor(); }
            ep.IgnoreFeatureType = m_chkIgnoreMotherFT.Checked;
            ep.FeatureTypeId = ft.FeatureTypeId;
            ep.IgnoreFeatureType = m_chkIgnoreMotherFT.Checked;
            return ep;
        }

        #endregion
    }
}
