/*
 * Binds a long-section tool's options to two editable ribbon unit combo boxes that hold the
 * forward and backward distances. Data flows both ways: when options are set, changed or removed,
 * UpdateUI copies ForwardInMeter and BackwardInMeter into the boxes, and when a box loses focus or
 * its text changes, WriteValuesToOptions copies both boxes back. The shared m_Updating flag breaks
 * the loop between these two directions. Writes need options to be attached, so each handler
 * returns early when Options is null.
 */
using System;
using System.Drawing;
using Beldalio.Core.BasicObjects;
using Beldalio.Core.HorizontalAlignment;
using Beldalio.Core.PSM.QTDS;
using Beldalio.Core.PSM.Task;
using Beldalio.Core.UI;
using Beldalio.Core.VerticalAlignment;
using Beldalio.Core.VerticalAlignment.GenericVerticalAlignment;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Point = System.Drawing.Point;
using LineSegment = Beldalio.Core.HorizontalAlignment.LineSegment;
using Beldalio.Core.Cross_sectioning;
using Beldalio.Core.PSM.Settings;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    /// <summary>
    /// Ribbon options for long-section depth. Forward and backward distances are entered in two
    /// unit combo boxes captioned Left and Right.
    /// </summary>
    public class LongSectionDepthControl : RibbonToolOptionsControl
    {
        public LongSectionDepthControl()
        {
            // The chunk lays out its items in a row with no spacing between them, so the two boxes
            // sit side by side.
            RibbonChunkItem = new UiRibbonChunk(Properties.RibbonControlResources.LongSectionDepthControl_Section_Depth);
            RibbonChunkItem.LayoutDirection = UiLayoutDirection.Horizontal;
            RibbonChunkItem.ItemSpacing = 0;

            // The forward value is shown under the Left caption and the backward value under
            // Right; WriteValuesToOptions keeps that mapping.
            m_ForwardCombobox = new UiRibbonUnitComboBox("ForwardCombobox") {ShowText = true};
            m_ForwardCombobox.Caption = Properties.RibbonControlResources.Left_;
            m_ForwardCombobox.DisplaySize = new Size(70, 18);
            m_ForwardCombobox.DropDownSize = new Size(70, 80);
            m_ForwardCombobox.TextBoxLeave += ComboboxLeave;
            // TextChanged writes each edit to the options immediately too.
            m_ForwardCombobox.TextChanged += ComboboxTextChanged;                

                         
            m_ForwardCombobox.Editable = true;
            // The backward box gets the same sizes and the same two handlers as the forward box,
            // so an edit in either box writes both values together.
            m_BackwardCombobox = new UiRibbonUnitComboBox("BackwardCombobox");
            m_BackwardCombobox.Caption = Properties.RibbonControlResources.Right_;
            m_BackwardCombobox.ShowText = true;          
            m_BackwardCombobox.DisplaySize = new Size(70, 18);
            m_BackwardCombobox.DropDownSize = new Size(70, 80);
            m_BackwardCombobox.Editable = true;
            m_BackwardCombobox.TextBoxLeave += ComboboxLeave;
            m_BackwardCombobox.TextChanged += ComboboxTextChanged;


            // The order the boxes are added sets their order on the ribbon: Left first, then
            // Right.
            RibbonChunkItem.RibbonChunkItems.Add(m_ForwardCombobox);
            RibbonChunkItem.RibbonChunkItems.Add(m_BackwardCombobox);
            // Preset distances in metres; typed values are accepted as well.
            AddPredefinedValues();
        }

        /// <summary>
        /// Each box gets the same seven presets (0, 1, 5, 10, 20, 25 and 50), and each button
        /// passes the same text as both constructor arguments.
        /// </summary>
        private void AddPredefinedValues()
        {
            var forwardB0 = new UiRibbonGalleryButton("0", "0");
            m_ForwardCombobox.RibbonChunkItems.Add(forwardB0);

            var forwardB1 = new UiRibbonGalleryButton("1", "1");
            m_ForwardCombobox.RibbonChunkItems.Add(forwardB1);

            var forwardB5 = new UiRibbonGalleryButton("5", "5");
            m_ForwardCombobox.RibbonChunkItems.Add(forwardB5);

            var forwardB10 = new UiRibbonGalleryButton("10", "10");
            m_ForwardCombobox.RibbonChunkItems.Add(forwardB10);

            var forwardB20 = new UiRibbonGalleryButton("20", "20");
            m_ForwardCombobox.RibbonChunkItems.Add(forwardB20);

            var forwardB25 = new UiRibbonGalleryButton("25", "25");
            m_ForwardCombobox.RibbonChunkItems.Add(forwardB25);

            var forwardB50 = new UiRibbonGalleryButton("50", "50");
            m_ForwardCombobox.RibbonChunkItems.Add(forwardB50);



            // The backward list is filled separately, so a preset added to only one list shows up
            // in only that box.
            var backwardB0 = new UiRibbonGalleryButton("0", "0");
            m_BackwardCombobox.RibbonChunkItems.Add(backwardB0);

            var backwardB1 = new UiRibbonGalleryButton("1", "1");
            m_BackwardCombobox.RibbonChunkItems.Add(backwardB1);

            var backwardB5 = new UiRibbonGalleryButton("5", "5");
            m_BackwardCombobox.RibbonChunkItems.Add(backwardB5);

            var backwardB10 = new UiRibbonGalleryButton("10", "10");
            m_BackwardCombobox.RibbonChunkItems.Add(backwardB10);

            var backwardB20 = new UiRibbonGalleryButton("20", "20");
            m_BackwardCombobox.RibbonChunkItems.Add(backwardB20);

            var backwardB25 = new UiRibbonGalleryButton("25", "25");
            m_BackwardCombobox.RibbonChunkItems.Add(backwardB25);

            var backwardB50 = new UiRibbonGalleryButton("50", "50");
            m_BackwardCombobox.RibbonChunkItems.Add(backwardB50);
        }

        private void ComboboxLeave(object sender, EventArgs e)
        {
            // Skips writes caused by UpdateUI filling the boxes, which would otherwise loop back
            // into the options.
            if (m_Updating || Options == null)
                return;

            // Leaving either box writes both boxes, not only the one that lost focus.
            WriteValuesToOptions();                      
        }      

        #region Tool events

        public override void OnToolActivated()
        {
        }

        /// <summary>
        /// Each text change is written at once, so intermediate text is stored too. If the text
        /// changes once per typed character, typing 12 first writes 1 and then 12.
        /// </summary>
        private void ComboboxTextChanged(object sender, EventArgs e)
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
                    // Clearing the flag in finally matters: if the write throws and the flag stays
                    // set, every later handler and UpdateUI call returns without doing anything.
                    m_Updating = false;
                }
            }
        }

        public override void OnToolDeactivated()
        {
        }

        #endregion

        #region Options

        /// <summary>
        /// The Options property below casts base.Options to this type, so if options of any other
        /// type are attached, that cast throws InvalidCastException.
        /// </summary>
        public override System.Type ToolOptionsType => typeof(LongSectionToolOptions);

        public new LongSectionToolOptions Options
        {
            get { return (LongSectionToolOptions)base.Options; }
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

        /// <summary>
        /// Refreshes both boxes from the options. m_Updating keeps the resulting TextChanged events
        /// from writing back.
        /// </summary>
        private void UpdateUI()
        {
            // The flag is also set while ComboboxTextChanged writes. If that write raises
            // Options_Changed, UpdateUI returns here and leaves the box being typed in untouched.
            if (!m_Updating)
            {
                m_Updating = true;

                // With no options attached, the boxes keep whatever they last showed.
                if (Options != null)
                {
                    // Input calculated values
                    m_ForwardCombobox.QuadriUnitValue = Options.ForwardInMeter;
                    m_BackwardCombobox.QuadriUnitValue = Options.BackwardInMeter;
                }

                m_Updating = false;
            }
        }

        /// <summary>
        /// This single flag guards both directions: it is set by UpdateUI while filling the boxes
        /// and by ComboboxTextChanged while writing.
        /// </summary>
        private bool m_Updating;
        private UiRibbonUnitComboBox m_ForwardCombobox;
        private UiRibbonUnitComboBox m_BackwardCombobox;

        /// <summary>
        /// Writes both distances between BeginUpdate and EndUpdate so subscribers see a single
        /// change. The result is always true.
        /// </summary>
        private bool WriteValuesToOptions()
        {
            // Callers must check that Options is not null first; both handlers do this before
            // calling here.
            Options.BeginUpdate();
            // Each box's QuadriUnitValue is stored as-is in the metre property. Forward comes from
            // the box captioned Left and backward from the box captioned Right.
            Options.ForwardInMeter = m_ForwardCombobox.QuadriUnitValue ;
            Options.BackwardInMeter =  m_BackwardCombobox.QuadriUnitValue;
            Options.EndUpdate();
            return true;
        }
        #endregion
    }
}
