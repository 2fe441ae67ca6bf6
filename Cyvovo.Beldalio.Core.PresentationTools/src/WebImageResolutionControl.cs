/*
 * Ribbon control that shows and edits the web image resolution of VRPresentationToolOptions in one
 * editable combo box. UpdateUI writes the value as text with two decimals when options are set or
 * changed and when the box loses focus. Each Changed event from the box parses the text and stores
 * it if it is a number. The m_Updating flag, reset in finally blocks, stops each direction from
 * triggering the other.
 */
using System;
using System.Drawing;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.PresentationTools.Properties;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class WebImageResolutionControl : RibbonToolOptionsControl
    {
        private readonly UiRibbonComboBox m_ImageResolutionBox;
        private bool m_Updating;

        public WebImageResolutionControl()
        {
            m_ImageResolutionBox = new UiRibbonComboBox("WebImageResolutionEdit")
            {
                Editable = true,
                Caption = RibbonControlResources.WebImageResolutionControl_Title,
                DisplaySize = new Size(80, 18),
                SuperToolTip = new Cyvovo.Core.Actions.SuperToolTip(RibbonControlResources.WebImageResolutionControl_Title, RibbonControlResources.WebImageResolutionControl_TooltipDescription)
            };

            m_ImageResolutionBox.Changed += ImageResolutionBoxOnChanged;
            m_ImageResolutionBox.TextBoxLeave += ImageResolutionBoxOnTextBoxLeave;
            RibbonChunkItem = m_ImageResolutionBox;
        }

        public override Type ToolOptionsType
        {
            get { return typeof(VRPresentationToolOptions); }
        }

        /// <summary>
        /// Internal accessor; the cast throws InvalidCastException if the base holds options of
        /// another type.
        /// </summary>
        internal VRPresentationToolOptions Options
        {
            get { return (VRPresentationToolOptions)base.Options; }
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

        private void UpdateUI()
        {
            if (m_Updating)
            {
                return;
            }

            m_Updating = true;

            try
            {
                var options = Options;
                // Example: a resolution of 1.5 shows as "1.50", and with no options the box is
                // emptied; formatting uses the current culture, as the parse below does.
                m_ImageResolutionBox.Text = options != null ? string.Format("{0:F2}", options.WebImageResolution) : string.Empty;
            }
            finally
            {
                m_Updating = false;
            }
        }

        private void ImageResolutionBoxOnChanged(object sender, ActionChangedEventArgs e)
        {
            if (m_Updating)
            {
                return;
            }

            m_Updating = true;

            try
            {
                var options = Options;
                // A return inside the try still runs the finally, so the flag is cleared.
                if (options == null)
                    return;

                double v;
                // Text that does not parse leaves the stored resolution unchanged; leaving the box
                // then restores the stored value, so typing "abc" over "1.50" reverts to "1.50".
                if (double.TryParse(m_ImageResolutionBox.Text, out v))
                {
                    options.WebImageResolution = v;
                }
            }
            finally
            {
                m_Updating = false;
            }
        }

        private void ImageResolutionBoxOnTextBoxLeave(object sender, EventArgs eventArgs)
        {
            UpdateUI();
        }
    }
}
