/*
 * Ribbon control that edits the left and right section depths of CrossSectionToolOptions through
 * two editable unit combo boxes, each offering six presets. UpdateUI copies LeftInMeters and
 * RightInMeters into the boxes whenever options are set, changed or removed. Typing in or leaving
 * either box calls WriteValuesToOptions, which writes both boxes back inside one
 * BeginUpdate/EndUpdate bracket. The m_Updating flag keeps the two directions from feeding each
 * other. Filling the boxes does not write them back, and typed text is not overwritten by the
 * notification it causes.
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
    public class SectionWidthControl : RibbonToolOptionsControl
    {
        /// <summary>
        /// The left and right boxes; both are assigned only in the constructor.
        /// </summary>
        private UiRibbonUnitComboBox m_LeftCombobox;
        private UiRibbonUnitComboBox m_RightCombobox;
        /// <summary>
        /// True while either sync direction runs; both handlers and UpdateUI check it.
        /// </summary>
        private bool m_Updating;

        public SectionWidthControl()
        {
            var stackLayout = new UiStripLayout();
            stackLayout.LayoutDirection = UiLayoutDirection.Horizontal;
            stackLayout.ItemSpacing = 6;
            stackLayout.ItemJustification = UiItemJustification.Center;
            stackLayout.Padding = new Padding();

            // The horizontal strip itself is the ribbon item, so the two boxes sit side by side
            // with no titled chunk around them.
            RibbonChunkItem = stackLayout;

            // Both boxes are set up the same way apart from name, caption and tooltip.
            m_LeftCombobox = new UiRibbonUnitComboBox("LeftComboSection")
            {
                ShowText = true,
                Caption = RibbonControlResources.Left_,
                LabelAlignment = UiLabelAlignment.Left,
                DropDownSize = new Size(70, 80),
                Margin = new Padding(0),
                Padding = new Padding(0, 0, 4, 0),
                DisplaySize = new Size(70, 18),
                Editable = true,
            };
            // Each box writes on every text change as well as on leaving; both boxes share the same
            // handlers, which always write left and right together.
            m_LeftCombobox.TextBoxLeave += Combobox_Leave;
            m_LeftCombobox.TextChanged += Combobox_TextChanged;


            // The right box mirrors the left one; its presets are added separately in
            // AddPredefinedValues.
            m_RightCombobox = new UiRibbonUnitComboBox("RightComboboxSection")
            {
                ShowText = true,
                Caption = RibbonControlResources.Right_,
                LabelAlignment = UiLabelAlignment.Left,
                DropDownSize = new Size(70, 80),
                Margin = new Padding(0),
                Padding = new Padding(0, 0, 4, 0),
                DisplaySize = new Size(70, 18),
                Editable = true,
            };
            m_RightCombobox.TextBoxLeave += Combobox_Leave;
            m_RightCombobox.TextChanged += Combobox_TextChanged;

            // Both tooltips share the section-width title and differ only in the left or right
            // description.
            m_LeftCombobox.SuperToolTip = new Cyvovo.Core.Actions.SuperToolTip(RibbonControlResources.SectionWidthControl_Section_Width, RibbonControlResources.SectionWidthControl_Section_WidthLeftDescription);
            m_RightCombobox.SuperToolTip = new Cyvovo.Core.Actions.SuperToolTip(RibbonControlResources.SectionWidthControl_Section_Width, RibbonControlResources.SectionWidthControl_Section_WidthRightDescription);
            RibbonChunkItem.RibbonChunkItems.Add(m_LeftCombobox);
            RibbonChunkItem.RibbonChunkItems.Add(m_RightCombobox);

            AddPredefinedValues();
        }

        private void AddPredefinedValues()
        {
            // Left and right get the same six presets, from 50 to 500.
            var leftWidth50Gal = new UiRibbonGalleryButton("50", "50");
            m_LeftCombobox.RibbonChunkItems.Add(leftWidth50Gal);
            var leftWidth100Gal = new UiRibbonGalleryButton("100", "100");
            m_LeftCombobox.RibbonChunkItems.Add(leftWidth100Gal);
            var leftWidth150Gal = new UiRibbonGalleryButton("150", "150");
            m_LeftCombobox.RibbonChunkItems.Add(leftWidth150Gal);
            var leftWidth200Gal = new UiRibbonGalleryButton("200", "200");
            m_LeftCombobox.RibbonChunkItems.Add(leftWidth200Gal);
            var leftWidth250Gal = new UiRibbonGalleryButton("250", "250");
            m_LeftCombobox.RibbonChunkItems.Add(leftWidth250Gal);
            var leftWidth500Gal = new UiRibbonGalleryButton("500", "500");
            m_LeftCombobox.RibbonChunkItems.Add(leftWidth500Gal);

            var rightWidth50Gal = new UiRibbonGalleryButton("50", "50");
            m_RightCombobox.RibbonChunkItems.Add(rightWidth50Gal);
            var rightWidth100Gal = new UiRibbonGalleryButton("100", "100");
            m_RightCombobox.RibbonChunkItems.Add(rightWidth100Gal);
            var rightWidth150Gal = new UiRibbonGalleryButton("150", "150");
            m_RightCombobox.RibbonChunkItems.Add(rightWidth150Gal);
            var rightWidth200Gal = new UiRibbonGalleryButton("200", "200");
            m_RightCombobox.RibbonChunkItems.Add(rightWidth200Gal);
            var rightWidth250Gal = new UiRibbonGalleryButton("250", "250");
            m_RightCombobox.RibbonChunkItems.Add(rightWidth250Gal);
            var rightWidth500Gal = new UiRibbonGalleryButton("500", "500");
            m_RightCombobox.RibbonChunkItems.Add(rightWidth500Gal);
        }

        private void Combobox_Leave(object sender, EventArgs e)
        {
            // No flag is set here, so a notification raised by the write can refresh both boxes
            // from the stored values.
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
        /// Same options type as SectionIntervalControl; the Options cast below throws
        /// InvalidCastException if the base holds another type.
        /// </summary>
        public override Type ToolOptionsType => typeof(CrossSectionToolOptions);

        public CrossSectionToolOptions Options
        {
            get { return (CrossSectionToolOptions)base.Options; }
            set { base.Options = value; }
        }

        /// <summary>
        /// Loading new options fills both boxes at once.
        /// </summary>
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
            // The boxes are refreshed before the base handles the removal.
            UpdateUI();
            base.OnOptionsRemoved(options);
        }

        void UpdateUI()
        {
            if (!m_Updating)
            {
                m_Updating = true;
                // With no options attached, both boxes keep their last values.
                if (Options != null)
                {
                    m_LeftCombobox.QuadriUnitValue = Options.LeftInMeters;
                    m_RightCombobox.QuadriUnitValue = Options.RightInMeters;
                }


                m_Updating = false;
            }
        }

        /// <summary>
        /// Requires Options to be non-null, which both callers check. The setters compare old and
        /// new values, so only a side that differs notifies: typing 150 on the left with the right
        /// still at 100 changes only LeftInMeters.
        /// </summary>
        bool WriteValuesToOptions()
        {
            Options.BeginUpdate();
            Options.LeftInMeters = m_LeftCombobox.QuadriUnitValue;
            Options.RightInMeters = m_RightCombobox.QuadriUnitValue;
            Options.EndUpdate();
            return true;

        }

    }
}
