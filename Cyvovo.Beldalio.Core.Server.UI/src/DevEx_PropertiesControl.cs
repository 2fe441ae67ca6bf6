/*
 * Configures a DevExpress property grid with a flat near-white look, no borders, grid lines,
 * context menu or row dragging, and unsorted rows. One handler puts six named properties first in
 * a fixed order whenever descriptors are built. Another replaces row captions with localized
 * resource strings each time the data source changes.
 */
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;
using System;
using System.Drawing;

namespace Cyvovo.Beldalio.Core.Server.UI {
    internal class DevEx_PropertiesControl : PropertyGridControl {

        public DevEx_PropertiesControl() {
            // One color goes to every listed appearance element, so empty space, values, headers
            // and categories share a single uniform background.
            Color BackColor = Color.FromArgb(252, 252, 252);

            Appearance.Empty.BackColor = BackColor;
            Appearance.RecordValue.BackColor = BackColor;
            Appearance.RowHeaderPanel.BackColor = BackColor;
            Appearance.BandBorder.BackColor = BackColor;
            Appearance.Category.BackColor = BackColor;
            Appearance.ModifiedRow.BackColor = BackColor;

            Font = new Font("Segoe UI", 8);
            OptionsBehavior.PropertySort = DevExpress.XtraVerticalGrid.PropertySort.NoSort;
            base.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            OptionsView.ShowHorzLines = false;
            OptionsView.ShowVertLines = false;
            OptionsView.ShowRootCategories = false;
            OptionsBehavior.DragRowHeaders = false;
            OptionsMenu.EnableContextMenu = false;
            OptionsView.ShowRootLevelIndent = false;
            DataSourceChanged += DevEx_PropertiesControl_DataSourceChanged;
            CustomPropertyDescriptors += DevEx_PropertiesControl_CustomPropertyDescriptors;
        }

        private void DevEx_PropertiesControl_CustomPropertyDescriptors(object sender, CustomPropertyDescriptorsEventArgs e) {
            // PropertyDescriptorCollection.Sort with a name array puts the listed properties
            // first, in that order, and sorts the rest by name.
            e.Properties = e.Properties.Sort(new string[] {"QuadriCloudProjectPreviewProperties_CRS",
                                          "QuadriCloudProjectPreviewProperties_CRS_Unit",
                                          "QuadriCloudProjectPreviewProperties_UnitSystem",
                                          "QuadriCloudProjectPreviewProperties_Description",
                                          "QuadriCloudProjectPreviewProperties_Location",
                                          "QuadriCloudProjectPreviewProperties_TypeRegistry" });
        }

        /// <summary>
        /// Only rows one level below the top rows are translated; top-level rows and deeper
        /// descendants keep their captions. The current caption is the resource key, and a missing
        /// or empty resource leaves the caption unchanged.
        /// </summary>
        private void DevEx_PropertiesControl_DataSourceChanged(object sender, EventArgs e) {
            foreach (BaseRow row in Rows) {
                foreach (BaseRow childRow in row.ChildRows) {
                    string s = Resource1.ResourceManager.GetString(childRow.Properties.Caption);
                    if (!string.IsNullOrEmpty(s)) {
                        childRow.Properties.Caption = s;
                    }
                }
            }
        }
    }
}
