/*
 * Dialog for picking a numeric (Decimal or Integer) attribute of a feature type from a lookup that
 * lists every such feature-type and attribute pair in the project. The chosen attribute and
 * feature type ids are kept in static fields, so the choice outlives the form and is preselected
 * the next time any instance builds its list. The constructor fills the lookup through
 * GetAttributeListByFeature, the OK handler writes the ids back, and the two read-only properties
 * expose them to callers.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.UserControls;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    public partial class FieldCodeAttributeFrm : XtraForm
    {
        /// <summary>
        /// Static, so every instance shares them; both stay 0 until OK is first accepted with a
        /// selection.
        /// </summary>
        protected static int m_selAtId;
        protected static int m_selFtId;

        /// <summary>
        /// Lookup entry for an attribute type inside an attribute group; Tag carries the source
        /// attribute type, and ToString joins group and name with a dot, e.g. group "Survey" and
        /// name "Depth" give "Survey.Depth".
        /// </summary>
        public class Item
        {
            public bool Selected { get; set; }
            private string m_name;
            private string m_grpName;

            public Item(string m, string gm,
                bool selected, object tag)
            {
                m_name = m;
                m_grpName = gm;
                Selected = selected;
                Tag = tag;
            }

            public string Name
            {
                get { return m_name; }
            }

            public string GroupName
            {
                get { return m_grpName; }
            }

            public override string ToString()
            {
                return m_grpName + "." + m_name;
            }

            public object Tag { get; set; }
        }

        public FieldCodeAttributeFrm(QuadriModel model)
        {
            InitializeComponent();
            m_atForCode.Properties.DisplayMember = "Name";
            m_atForCode.Properties.ValueMember = "Value";
            AFPAttributeFeatureObj sel;
            m_atForCode.Properties.DataSource = GetAttributeListByFeature(model.Project, out sel);
            m_atForCode.EditValue = sel;
        }

        #region static Member Functions

        public static List<AFPAttributeFeatureObj> GetAttributeListByFeature(QuadriProjectBase prj, out AFPAttributeFeatureObj sel)
        {
            sel = null;
            var lst = new List<AFPAttributeFeatureObj>();
            var qftype = prj.FeatureTypes;
            // The remembered pair is folded into one key and compared with each item's FtIdAtId;
            // if several items share that key, the last one seen becomes sel.
            var ftidatid = AFPAttributeFeatureObj.MakeFtIdAtId(m_selFtId, m_selAtId);
            foreach (var qft in qftype)
            {
                var qatset = qft.Value.AttributeTypes;
                for (int n = 0; n < qatset.Count; ++n)
                {
                    var qat = qatset[n];
                    // Attributes of any other value type are skipped, so a feature type with no
                    // Decimal or Integer attribute contributes no rows.
                    if (qat.ValueType != QuadriAttributeValueType.Decimal &&
                        qat.ValueType != QuadriAttributeValueType.Integer)
                        continue;
                    var item = new AFPAttributeFeatureObj(qft.Value, qat);
                    lst.Add(item);
                    if (item.FtIdAtId == ftidatid)
                        sel = item;
                }
            }
            return lst;
        }

        public static List<Item> GetAttributeListByGroup(QuadriProjectBase prj, out Item sel)
        {
            sel = null;
            var qag = prj.AttributeTypeGroups;
            var lst = new List<Item>();
            foreach (var grp in qag)
            {
                var gn = grp.Name;
                var qatset = grp.AttributeTypes;
                for (int n = 0; n < qatset.Count; ++n)
                {
                    var qat = qatset[n];
                    if (qat.ValueType != QuadriAttributeValueType.Decimal &&
                        qat.ValueType != QuadriAttributeValueType.Integer)
                        continue;
                    // Selection here matches on attribute id alone, so an attribute listed in two
                    // groups is marked selected in both, and sel ends up as the later one.
                    var item = new Item(qat.Name, gn, qat.Id == m_selAtId, qat);
                    lst.Add(item);
                    if (item.Selected)
                        sel = item;
                }
            }
            return lst;
        }

        #endregion

        /// <summary>
        /// Reads the shared static, so it reflects the last OK accepted on any instance, not only
        /// this one.
        /// </summary>
        public int AttributeTypeForCode
        {
            get
            {
                return m_selAtId;
            }
        }

        public int FeatureTypeForCode
        {
            get
            {
                return m_selFtId;
            }
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            var sel = m_atForCode.EditValue as AFPAttributeFeatureObj;
            // With nothing chosen the dialog stays open: a message asks for an attribute, and the
            // lookup popup is shown again.
            if (sel == null)
            {
                VnMessageBox.Show(Cyvovo.Beldalio.Core.AFP.Properties.Resources.SelAttrForCode);
                m_atForCode.Focus();
                m_atForCode.ShowPopup();
                return;
            }
            // The ids are stored before DialogResult is set, so AttributeTypeForCode and
            // FeatureTypeForCode already hold the new choice when a modally shown form closes as
            // OK.
            m_selAtId = sel.AttrTypeId;
            m_selFtId = sel.FeaturetypeId;
            DialogResult = DialogResult.OK;
        }
    }
}
