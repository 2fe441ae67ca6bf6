/*
 * Provides a ribbon combo box through which the user sets the Transparency value of the
 * presentation tool options in whole percent. When the tool activates, the list is refilled with
 * the steps 0, 10, …, 100, and the entry matching the current value is selected. Choosing an entry
 * or entering text converts the percentage to a fraction between 0 and 1 and writes it to the
 * options. A shared m_Updating flag stops the handlers from reacting to changes the control makes
 * itself while filling or correcting the combo.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Log;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.ObjectRenderSystem;
using Cyvovo.Core.Application;

using System;
using System.Windows.Forms;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Log;
using Cyvovo.Core.UI;
using Cyvovo.Core.Application;
using System.Drawing;
using Cyvovo.Core.UI.ObjectRenderSystem;
using Cyvovo.Core.Tools;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    /// <summary>
    /// Control for changing Shader Opacity of the display. (affects only shaded geometry).
    /// </summary>
    public class ShaderOpacityRibbonControl : RibbonToolOptionsControl
    {
        /// <summary>
        /// Typed view of the tool options; the getter's direct cast throws if options of another
        /// type are set.
        /// </summary>
        public VRPresentationToolOptions Options
        {
            get { return (VRPresentationToolOptions)base.Options; }
            set { base.Options = value; }
        }

        private UiRibbonComboBox m_TransparencyCombo;
        /// <summary>
        /// True while the control itself is changing the combo or the options; every handler
        /// returns early while it is set, which prevents re-entry from the control's own changes.
        /// </summary>
        private bool m_Updating;
        private static log4net.ILog m_Log;
        private static IUserLog m_UserLog;

        /// <summary>
        /// Creates the logger lazily on first use, keyed by the type that declares this getter,
        /// which is this class.
        /// </summary>
        static private log4net.ILog Log
        {
            get
            {
                if (m_Log == null)
                    m_Log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

                return m_Log;
            }
        }
        /// <summary>
        /// Same lazy pattern for the user-facing log that receives the input warnings below.
        /// </summary>
        static private IUserLog UserLog
        {
            get
            {
                if (m_UserLog == null)
                    m_UserLog = ApplicationBase.GetUserLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

                return m_UserLog;
            }
        }
        public ShaderOpacityRibbonControl()
        {
            this.RibbonChunkItem = new UiRibbonChunk("");

            RibbonChunkItem = new UiStripLayout
            {
                LayoutDirection = UiLayoutDirection.Vertical,
                ItemSpacing = 1,
                Padding = Padding.Empty,
                Margin = Padding.Empty,
                ItemJustification = UiItemJustification.Near
            };

            var stripLayout = new UiStripLayout
            {
                LayoutDirection = UiLayoutDirection.Horizontal,
                ItemSpacing = 3,
                ItemJustification = UiItemJustification.Center
            };

            var transparencyLabel = new UiRibbonLabel(Properties.RibbonControlResources.TransparencyRibbonControl_Transparency)
            {
                Margin = new Padding(0, 10, 0, 0),
                SuperToolTip = new SuperToolTip(Properties.RibbonControlResources.TransparencyRibbonControl_Transparency, Properties.RibbonControlResources.TransparencyRibbonControl_TransparencyTooltip)
            };

            // A new GUID gives each combo instance its own identifier; the input filter admits
            // unsigned integers only.
            m_TransparencyCombo = new UiRibbonComboBox(Guid.NewGuid().ToString())
            {
                Editable = false,
                InputFilter = UiRibbonComboBox.InputFilterType.UnsignedInteger,
                DisplaySize = new System.Drawing.Size(50, 17),
                DropDownSize = new Size(50, 170),
                LayoutDirection = UiLayoutDirection.Horizontal
            };

            stripLayout.RibbonChunkItems.Add(transparencyLabel);
            stripLayout.RibbonChunkItems.Add(m_TransparencyCombo);

            RibbonChunkItem.RibbonChunkItems.Add(stripLayout);

            // Selection changes go to their own handler, while text, click and change events all
            // share the text handler, which reads the combo's current text.
            m_TransparencyCombo.SelectedItemChanged += new EventHandler(TransparencyComboOnSelectedItemChanged);
            m_TransparencyCombo.TextChanged += new EventHandler(TransparencyComboOnTextChanged);
            m_TransparencyCombo.Clicked += new EventHandler(TransparencyComboOnTextChanged);
            m_TransparencyCombo.Changed += new EventHandler<ActionChangedEventArgs>(TransparencyComboOnTextChanged);
        }

        public override Type ToolOptionsType
        {
            get { return typeof(VRPresentationToolOptions); }
        }

        protected override void OnOptionsSet(ToolOptions options)
        {
            base.OnOptionsSet(options);
        }

        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
        }

        public override void OnToolActivated()
        {
            PopulateUI();
        }

        /// <summary>
        /// Empties the list and selection on deactivation; PopulateUI rebuilds both from the
        /// options on the next activation.
        /// </summary>
        public override void OnToolDeactivated()
        {
            // Reset history to empty
            m_TransparencyCombo.RibbonChunkItems.Clear();
            m_TransparencyCombo.SelectedItem = null;
        }

        /// <summary>
        /// Rebuilds the eleven entries from 0 to 100 in steps of 10 and selects the one equal to
        /// the current option value.
        /// </summary>
        private void PopulateUI()
        {
            // Reset history to empty
            m_TransparencyCombo.RibbonChunkItems.Clear();
            m_TransparencyCombo.SelectedItem = null;

            if (m_Updating)
                return;

            m_Updating = true;

            try
            {
                for (int i = 0; i <= 100; i += 10)
                {
                    var items = m_TransparencyCombo.RibbonChunkItems;

                    items.Add(new UiRibbonGalleryButton(i.ToString(), Guid.NewGuid().ToString()) { Stretch = true });
                }

                // Update dropdownlist values to currently set values.
                var currentPercentageOpacity = Convert.ToInt32(Options.Transparency * 100);
                var currentTransparencyToString = currentPercentageOpacity.ToString();

                foreach (var item in m_TransparencyCombo.RibbonChunkItems)
                {
                    if (item.Text == currentTransparencyToString)
                    {
                        // The index percent / 10 finds the matching entry because entries were
                        // added in ascending steps of 10; for example, 30 gives index 3, the entry
                        // "30".
                        m_TransparencyCombo.SelectedItem = m_TransparencyCombo.RibbonChunkItems[(currentPercentageOpacity / 10)];
                    }
                }

                return;
            }
            finally
            {
                // Cleared in finally so that a failure while filling does not leave every handler
                // permanently blocked.
                m_Updating = false;
            }
        }

        private void TransparencyComboOnSelectedItemChanged(object sender, EventArgs eventArgs)
        {
            if (m_Updating)
                return;

            m_Updating = true;

            try
            {
                int transparencyInPercentage;
                // With no selected item, the ?. operator yields null, TryParse fails and the
                // options stay unchanged. An entry of "40" sets Transparency to 0.4.
                if (int.TryParse(m_TransparencyCombo.SelectedItem?.Text, out transparencyInPercentage))
                {
                    Options.Transparency = Convert.ToDouble(transparencyInPercentage)/100;
                }
            }
            finally
            {
                m_Updating = false;
            }
        }


        /// <summary>
        /// Retrieves current (unrecognized) text from opacity combobox and updates tool options.
        /// </summary>
        private void TransparencyComboOnTextChanged(object sender, EventArgs eventArgs)
        {
            if (m_Updating)
                return;

            m_Updating = true;

            try
            {
                int transparencyInPercentage;
                // Typed text is parsed as a whole number and clamped into 0..100 with a warning;
                // for example, "150" becomes 100 and Transparency 1.0. If the corrective Text
                // assignments raise events, the handler returns at once because m_Updating is set.
                string text = m_TransparencyCombo.Text;

                // Non-numeric text is warned about and keeps the transparency in the options.
                if (!int.TryParse(text, out transparencyInPercentage))
                {
                    // Returns without touching the options; the finally block still resets
                    // m_Updating.
                    UserLog.WarnFormat("Illegal input '{0}' : ", text);
                    return;
                }

                // Value must be between 0-100
                if (transparencyInPercentage < 0)
                {
                    UserLog.WarnFormat("Value must be between 0 and 100");

                    transparencyInPercentage = 0;
                    m_TransparencyCombo.Text = "0";
                }
                if (transparencyInPercentage > 100)
                {
                    UserLog.WarnFormat("Value must be between 0 and 100");

                    transparencyInPercentage = 100;
                    m_TransparencyCombo.Text = "100";
                }

                // Converts the integer percentage to a fraction; for example, 70 becomes 0.7.
                Options.Transparency = Convert.ToDouble(transparencyInPercentage)/ 100;
            }
            finally
            {
                m_Updating = false;
            }
        }
    }
}
