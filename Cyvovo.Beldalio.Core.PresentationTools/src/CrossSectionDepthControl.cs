/*
 * Keeps a ribbon chunk that holds a half-distance checkbox and two editable forward and backward
 * unit combo boxes in step with a CrossSectionToolOptions object. Values flow one way through
 * UpdateUI, which copies the options into the controls whenever options are set, changed or
 * removed. They flow the other way through WriteValuesToOptions, which the checkbox and box
 * handlers call to copy the controls back. The shared m_Updating flag keeps the two directions
 * apart: while it is set, UpdateUI does nothing and the handlers write nothing. When the checkbox
 * is on, both depths come from the options' distance instead of from the boxes.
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
using System.Windows.Forms;


namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class CrossSectionDepthControl : RibbonToolOptionsControl
    {
        private static readonly log4net.ILog m_Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        public CrossSectionDepthControl()
        {
            var chunk = new UiRibbonChunk(Properties.RibbonControlResources.CrossSectionDepthControl_Section_Depth);
            chunk.LayoutDirection = UiLayoutDirection.Horizontal;
            chunk.ItemSpacing = 0;
            RibbonChunkItem = chunk;

            // The checkbox starts ticked, but once options are set, UpdateUI replaces this with
            // Options.HalfOfDistance.
            m_Checkbox = new UiRibbonCheckbox(Properties.RibbonControlResources.CrossSectionDepthControl_Section_Interval, 
                                           "CrossSectionDepthControl_Section_Interval") { 
                                                                            Checked = true,
                                                                            Padding = new Padding(0),
                                                                            Margin = new Padding(0)
                                                          };
            m_Checkbox.Changed += m_Checkbox_Changed;
            m_Checkbox.SuperToolTip = new SuperToolTip(Properties.RibbonControlResources.CrossSectionDepthControl_Section_Interval, 
                Properties.RibbonControlResources.CrossSectionDepthControl_Section_IntervalDescription);
            RibbonChunkItem.RibbonChunkItems.Add(m_Checkbox);
             
            ((UiRibbonChunk)RibbonChunkItem).ItemsLayout = UiItemsLayout.TwoRows;

            m_ForwardCombobox = new UiRibbonUnitComboBox("ForwardCombobox")
                { 
                    ShowText = true, 
                    DropDownSize = new Size(70, 80),
                    Caption = Properties.RibbonControlResources.CrossSectionDepthControl_Forward + ":",
                    Margin = new Padding(0),
                    Padding = new Padding(0)
                };
            // Leaving a box writes the values without setting m_Updating, so any UpdateUI reached
            // from the resulting option change does run and refreshes the controls, including
            // their Enabled state.
            m_ForwardCombobox.TextBoxLeave += Combobox_Leave;
            // TextChanged writes every edit to the options at once too, not only when focus
            // leaves the box.
            m_ForwardCombobox.TextChanged += Combobox_TextChanged;
            m_ForwardCombobox.DisplaySize = new Size(70, 18);
            m_ForwardCombobox.Visible = true;
            m_ForwardCombobox.Editable = true;

            m_BackwardCombobox = new UiRibbonUnitComboBox("BackwardCombobox")
                { 
                    ShowText = true, 
                    DropDownSize = new Size(70, 80),
                    Caption = Properties.RibbonControlResources.Backward + ":",
                    Margin = new Padding(0),
                    Padding = new Padding(0)
                };
            m_BackwardCombobox.TextBoxLeave += Combobox_Leave;
            m_BackwardCombobox.TextChanged += Combobox_TextChanged;
            m_BackwardCombobox.DisplaySize = new Size(70, 18);
            m_BackwardCombobox.Visible = true;
            m_BackwardCombobox.Editable = true;

            RibbonChunkItem.RibbonChunkItems.Add(m_ForwardCombobox);
            RibbonChunkItem.RibbonChunkItems.Add(m_BackwardCombobox);
            
            AddPredefinedValues();
        }

        /// <summary>
        /// Both boxes get the same seven choices: 0, 1, 5, 10, 20, 25 and 50. Each uses its text as
        /// its key. Other values can still be typed, since both boxes are editable.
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

        /// <summary>
        /// Returns early while UpdateUI is setting the checkbox from the options, so copying
        /// HalfOfDistance into the control does not write it straight back. With no options there
        /// is nothing to write into.
        /// </summary>
        private void m_Checkbox_Changed(object sender, ActionChangedEventArgs e)
        {         
            if (m_Updating || Options == null)
                return;
          
            WriteValuesToOptions();         
        }

        private void Combobox_Leave(object sender, EventArgs e)
        {
            if (m_Updating || Options == null)
                return;

            WriteValuesToOptions();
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

        #region Tool events

        public override void OnToolActivated()
        {
        }

        public override void OnToolDeactivated()
        {
        }

        #endregion

        #region Options

        public override System.Type ToolOptionsType => typeof(CrossSectionToolOptions);

        /// <summary>
        /// Hides the base Options behind a typed view. The cast assumes that the assigned options
        /// are CrossSectionToolOptions, matching ToolOptionsType.
        /// </summary>
        public new CrossSectionToolOptions Options
        {
            get { return (CrossSectionToolOptions)base.Options; }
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
        /// Copies the options into the controls under m_Updating, so any checkbox or box events
        /// that these assignments raise are dropped by the handlers instead of being written back.
        /// With no options, the controls are left as they are.
        /// </summary>
        private void UpdateUI()
        {
            if (!m_Updating)
            {
                m_Updating = true;

                if (Options != null)
                {
                    // The checkbox and the Enabled state of both boxes follow HalfOfDistance. When
                    // it is true, the boxes are disabled because WriteValuesToOptions then ignores
                    // what they hold.
                    m_Checkbox.Checked = Options.HalfOfDistance;

                    // Activate/deactivate forward and backward active
                    if (Options.HalfOfDistance)
                    {
                        m_ForwardCombobox.Enabled = false;
                        m_BackwardCombobox.Enabled = false;
                    }
                    else
                    {
                        m_ForwardCombobox.Enabled = true;
                        m_BackwardCombobox.Enabled = true;
                    }

                    // The boxes show the stored depths even while disabled. For example, with a
                    // distance of 30 and half of distance on, both show 15.
                    m_ForwardCombobox.QuadriUnitValue = Options.ForwardInMeter;
                    m_BackwardCombobox.QuadriUnitValue = Options.BackwardInMeter;
                }

                m_Updating = false;
            }
        }

        private bool m_Updating;
        private readonly UiRibbonUnitComboBox m_ForwardCombobox;
        private readonly UiRibbonUnitComboBox m_BackwardCombobox;
        private readonly UiRibbonCheckbox m_Checkbox;

        /// <summary>
        /// Needs Options to be non-null, and every caller checks this first. All assignments sit
        /// between BeginUpdate and EndUpdate, and the failure path also calls EndUpdate before
        /// returning so the update it opened is closed.
        /// </summary>
        private void WriteValuesToOptions()
        {
            Options.BeginUpdate();
            double forward = 0;
            double backward = 0;
            
            // If reading a box throws, nothing is written and the options keep their previous
            // values, HalfOfDistance included.
            try 
            {
                    // Both boxes are read before HalfOfDistance is assigned, so a failed read
                    // leaves the checkbox state unwritten as well.
                    forward = m_ForwardCombobox.QuadriUnitValue;
                    backward = m_BackwardCombobox.QuadriUnitValue;
                    Options.HalfOfDistance = m_Checkbox.Checked;
            }
            catch (Exception e)
            {
                m_Log.Debug(e);
                Options.EndUpdate();
                return;
            }

            // This reads Options.HalfOfDistance, not the checkbox.
            if (Options.HalfOfDistance)
            {
                // For example, with DistanceInMeters of 20, forward and backward both become 10,
                // and the values read from the boxes are discarded.
                Options.ForwardInMeter = Options.DistanceInMeters / 2;
                Options.BackwardInMeter = Options.DistanceInMeters / 2;
            }
            else
            {
                // Otherwise each box's value is stored on its own. Forward 5 and backward 0 are
                // kept as 5 and 0, independent of the distance.
                Options.ForwardInMeter = forward;
                Options.BackwardInMeter = backward;
            }

            Options.EndUpdate();
        }
        #endregion
    }
}
