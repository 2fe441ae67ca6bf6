/*
 * Ribbon control that edits the distance between sections of CrossSectionToolOptions through one
 * editable unit combo box with preset values. From options to box: OnOptionsSet, Options_Changed
 * and OnOptionsRemoved call UpdateUI, which copies DistanceInMeters into the box. From box to
 * options: text changes and leaving the box call WriteValuesToOptions, which sets DistanceInMeters
 * between BeginUpdate and EndUpdate. The m_Updating flag keeps the two directions apart. Any
 * TextChanged raised while UpdateUI fills the box is ignored, and the notification caused by typed
 * text does not rewrite the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.PresentationTools.Properties;
using Cyvovo.Beldalio.Core.UI;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class SectionIntervalControl : RibbonToolOptionsControl
    {
        /// <summary>
        /// True while one sync direction is running, so the other direction is skipped instead of
        /// echoing the value back.
        /// </summary>
        private bool m_Updating;
        private readonly UiRibbonLabel m_DistanceLabel;
        private readonly UiRibbonUnitComboBox m_DistanceCombobox;

        public SectionIntervalControl()
        {
            RibbonChunkItem = new UiRibbonChunk(RibbonControlResources.SectionIntervalControl_Section_Interval);

            var stripLayout = new UiStripLayout();
            stripLayout.LayoutDirection = UiLayoutDirection.Vertical;
            stripLayout.ItemSpacing = 7;

            m_DistanceLabel = new UiRibbonLabel(RibbonControlResources.SectionIntervalControl_Distance_between_Sections);
            m_DistanceLabel.Stretch = false;
            m_DistanceLabel.Margin = new Padding(0, 0, 0, 0);
            m_DistanceLabel.SuperToolTip = new Cyvovo.Core.Actions.SuperToolTip(RibbonControlResources.SectionIntervalControl_Section_Interval, RibbonControlResources.SectionIntervalControl_Section_IntervalDescription);
            stripLayout.RibbonChunkItems.Add(m_DistanceLabel);

            m_DistanceCombobox = new UiRibbonUnitComboBox(RibbonControlResources.SectionIntervalControl_m_distance);
            m_DistanceCombobox.LabelAlignment = UiLabelAlignment.Left;
            m_DistanceCombobox.DisplaySize = new Size(70, 18);
            m_DistanceCombobox.Margin = new Padding(5, 0, 0, 0);
            m_DistanceCombobox.TextBoxLeave += Combobox_Leave;
            m_DistanceCombobox.TextChanged += Combobox_TextChanged;
            m_DistanceCombobox.Editable = true;
            m_DistanceCombobox.DropDownSize = new Size(70, 80);
            m_DistanceCombobox.SuperToolTip = new Cyvovo.Core.Actions.SuperToolTip(RibbonControlResources.SectionIntervalControl_Section_Interval, RibbonControlResources.SectionIntervalControl_Section_IntervalDescription);
            stripLayout.RibbonChunkItems.Add(m_DistanceCombobox);

            RibbonChunkItem.RibbonChunkItems.Add(stripLayout);

            AddPredefinedValues();
        }


        private void AddPredefinedValues()
        {
            // Each preset passes the same numeric string for both arguments; the seven presets run
            // from 1 to 100.
            var distance1Gal = new UiRibbonGalleryButton("1", "1");
            m_DistanceCombobox.RibbonChunkItems.Add(distance1Gal);
            var distance5Gal = new UiRibbonGalleryButton("5", "5");
            m_DistanceCombobox.RibbonChunkItems.Add(distance5Gal);
            var distance10Gal = new UiRibbonGalleryButton("10", "10");
            m_DistanceCombobox.RibbonChunkItems.Add(distance10Gal);
            var distance20Gal = new UiRibbonGalleryButton("20", "20");
            m_DistanceCombobox.RibbonChunkItems.Add(distance20Gal);
            var distance25Gal = new UiRibbonGalleryButton("25", "25");
            m_DistanceCombobox.RibbonChunkItems.Add(distance25Gal);
            var distance50Gal = new UiRibbonGalleryButton("50", "50");
            m_DistanceCombobox.RibbonChunkItems.Add(distance50Gal);
            var distance100Gal = new UiRibbonGalleryButton("100", "100");
            m_DistanceCombobox.RibbonChunkItems.Add(distance100Gal);
        }

        private void Combobox_Leave(object sender, EventArgs e)
        {
            // No flag is set here, so any change notification that follows the write can run
            // UpdateUI and show the stored distance.
            if (!m_Updating && Options != null)
            {
                WriteValuesToOptions();
            }
        }

        private void Combobox_TextChanged(object sender, EventArgs e)
        {
            if (!m_Updating && Options != null)
            {
                // UpdateUI is held off while typed text is written, so the box being typed in
                // is not rewritten.
                m_Updating = true;
                try
                {
                    WriteValuesToOptions();
                }
                finally
                {
                    m_Updating = false;
                }
            }
        }

        public override void OnToolActivated()
        {
        }

        public override void OnToolDeactivated()
        {
        }

        /// <summary>
        /// Tells the base which options type this control edits; the Options cast below throws
        /// InvalidCastException if the base holds another type.
        /// </summary>
        public override Type ToolOptionsType => typeof(CrossSectionToolOptions);

        public CrossSectionToolOptions Options
        {
            get { return (CrossSectionToolOptions)base.Options; }
            set { base.Options = value; }
        }

        protected override void OnOptionsSet(ToolOptions options)
        {
            base.OnOptionsSet(options);
            UpdateUI();
        }

        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
            UpdateUI();
        }

        protected override void OnOptionsRemoved(ToolOptions options)
        {
            // The box is refreshed before the base handles the removal.
            UpdateUI();
            base.OnOptionsRemoved(options);
        }

        /// <summary>
        /// Copies DistanceInMeters into the box; with no options attached, the box keeps whatever
        /// it last showed.
        /// </summary>
        void UpdateUI()
        {
            if (!m_Updating)
            {
                m_Updating = true;
                if (Options != null)
                {
                    m_DistanceCombobox.QuadriUnitValue = Options.DistanceInMeters;
                }

                m_Updating = false;
            }
        }

        /// <summary>
        /// Requires Options to be non-null, which both callers check first; the result is always
        /// true.
        /// </summary>
        bool WriteValuesToOptions()
        {
            Options.BeginUpdate();
            // The setter may also split the distance into forward and backward halves: typing 20
            // with HalfOfDistance on yields 10 and 10.
            Options.DistanceInMeters = m_DistanceCombobox.QuadriUnitValue;
            Options.EndUpdate();
            return true;

        }

    }
}
