/*
 * Offers a ribbon combo box of maximum zoom distances and keeps it in step with a
 * MaxZoomLevelToolOptions object. UpdateUI rebuilds the list whenever options are set, changed or
 * removed and whenever the tool is activated. The selection handler writes the chosen item's value
 * back to MaxZoom. The shared m_Updating flag stops each direction from setting off the other
 * while it runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Beldalio.Core.UI;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.PresentationTools.SubTools;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class MaxZoomLevelControl : RibbonToolOptionsControl
    {
        public MaxZoomLevelControl()
        {
            RibbonChunkItem = new UiRibbonChunk(Properties.RibbonControlResources.MaxZoomLevelControl_Chunk);
            // Named with a new GUID string, so each instance gets its own key.
            m_MaxZoomInDistance = new UiRibbonComboBox(Guid.NewGuid().ToString())
            {
                DropDownSize = new Size(100, 100),
                Editable = true
            };
            m_MaxZoomInDistance.SelectedItemChanged +=
                PlanPresentationTaskComboboxOnSelectedItemChanged;
            m_MaxZoomInDistance.DisplaySize =
                new Size(100, m_MaxZoomInDistance.DisplaySize.Height);
            RibbonChunkItem.RibbonChunkItems.Add(m_MaxZoomInDistance);
        }

        private bool m_Updating;
        private readonly UiRibbonComboBox m_MaxZoomInDistance;

        /// <summary>
        /// The chosen button's Tag holds the double that PopulateMaxZoomLevelCombobox put there,
        /// and that value is written to MaxZoom. m_Updating stays set until after EndUpdate, so a
        /// refresh reached from the option change is skipped.
        /// </summary>
        private void PlanPresentationTaskComboboxOnSelectedItemChanged(object sender, EventArgs e)
        {
            if (m_Updating || Options == null)
                return;
            m_Updating = true;
            Options.BeginUpdate();
            try
            {
                Options.MaxZoom = (double)m_MaxZoomInDistance.SelectedItem.Tag;
            }
            finally
            {
                Options.EndUpdate();
                m_Updating = false;
            }
        }

        #region Options

        public override System.Type ToolOptionsType => typeof(MaxZoomLevelToolOptions);

        internal new MaxZoomLevelToolOptions Options
        {
            get { return (MaxZoomLevelToolOptions)base.Options; }
            set { base.Options = value; }
        }

        protected override void OnOptionsSet(Cyvovo.Core.Tools.ToolOptions options)
        {
            base.OnOptionsSet(options);
            UpdateUI();
        }

        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
            UpdateUI();
        }

        protected override void OnOptionsRemoved(Cyvovo.Core.Tools.ToolOptions options)
        {
            UpdateUI();
            base.OnOptionsRemoved(options);
        }

        public override void OnToolActivated()
        {
            base.OnToolActivated();
            UpdateUI();
        }

        private void UpdateUI()
        {
            if (m_Updating)
                return;

            m_Updating = true;
            try
            {
                var options = Options;
                // The SortedSet keeps the list ascending and drops duplicates, so the current
                // MaxZoom adds an entry only when it is not one of the defaults. For example,
                // MaxZoom 3 gives 0.1, 0.5, 1, 2, 3, 5, 10, 20 with index 4. MaxZoom 5 leaves the
                // seven defaults and also gives index 4.
                var toolOptions = new SortedSet<double>(new[] { 0.1, 0.5, 1d, 2d, 5d, 10d, 20d
                                                              });
                toolOptions.Add(options.MaxZoom);
                PopulateMaxZoomLevelCombobox(toolOptions, toolOptions.ToList().IndexOf(options.MaxZoom));

            }
            finally
            {
                m_Updating = false;
            }
        }

        private void PopulateMaxZoomLevelCombobox(IEnumerable<double> options, int selectedIndex = -1)
        {
            // The old buttons are cleared first, and only the item at selectedIndex is selected.
            // The default of -1 matches no index, which leaves nothing selected. Selecting here
            // happens while UpdateUI holds m_Updating, so the selection handler ignores it.
            m_MaxZoomInDistance.RibbonChunkItems.Clear();
            int index = 0;
            foreach (var option in options)
            {
                // The label is the value formatted with the current culture plus a " m." suffix,
                // so 0.5 shows as "0.5 m." in an English culture. Tag keeps the raw double that
                // the handler reads back.
                var optionButton = new UiRibbonGalleryButton(string.Format("{0} m.", option), Guid.NewGuid().ToString())
                {
                    Padding = new System.Windows.Forms.Padding(1),
                    Margin = new System.Windows.Forms.Padding(1),
                    Stretch = true,
                    Tag = option
                };
                m_MaxZoomInDistance.RibbonChunkItems.Add(optionButton);

                if (index == selectedIndex)
                    m_MaxZoomInDistance.SelectedItem = m_MaxZoomInDistance.RibbonChunkItems[index];
                index += 1;
            }
        }
   
        #endregion

    }
}
