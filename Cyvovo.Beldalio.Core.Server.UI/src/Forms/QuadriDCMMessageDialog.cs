/*
 * A self-sizing message dialog laid out in a two-column table: the icon spans the first two rows
 * of column 0, and column 1 holds the header, the inner message, the optional details box and the
 * button row. MessageState swaps the system icon and may be changed after construction; the
 * one-argument constructor uses the application's product name as the title and shows no details.
 * The details are copied to the clipboard when the dialog first appears, and a failure there is
 * logged as a warning instead of interrupting the message.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Message box for server messages: an icon for the message state, a header, an inner message
    /// and optional details, shown at once or behind a Details button. Error details can be put on
    /// the clipboard when the dialog opens, so they can be pasted into a support request.
    /// </summary>
    public class QuadriDCMMessageDialog : Form
    {
        public enum QuadriDCMMesage
        {
            Information,
            Warning,
            Error
        }

        /// <summary>
        /// Used only to log a failed clipboard copy.
        /// </summary>
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly PictureBox m_Icon;
        private readonly Button m_OkButton;
        private readonly TextBox m_DetailsBox;
        /// <summary>
        /// Never null after construction; empty means no details box and no clipboard copy.
        /// </summary>
        private readonly string m_Details;
        private readonly bool m_CopyDetailsToClipboard;
        /// <summary>
        /// Information by default, so the icon chosen in the constructor is the information icon
        /// until MessageState is set.
        /// </summary>
        private QuadriDCMMesage m_MessageState = QuadriDCMMesage.Information;

        public QuadriDCMMessageDialog(string message)
            : this(System.Windows.Forms.Application.ProductName, message, string.Empty, string.Empty, false, false)
        {
        }

        public QuadriDCMMessageDialog(string title, string header, string innerMessage, string details, bool useExpandControl, bool copyDetailsToClipboard)
        {
            m_Details = details ?? string.Empty;
            m_CopyDetailsToClipboard = copyDetailsToClipboard;

            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            AutoSize = true;
            // GrowAndShrink lets the form fit its content in both directions instead of only
            // growing.
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            m_Icon = new PictureBox { Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom, Margin = new Padding(0, 0, 12, 0) };
            layout.Controls.Add(m_Icon, 0, 0);
            // The two-row span keeps the icon beside both the header and the inner message.
            layout.SetRowSpan(m_Icon, 2);

            // A maximum width of 460 with height 0 makes the auto-sized label wrap at 460 pixels
            // and grow in height without limit.
            var headerLabel = new Label { Text = header ?? string.Empty, AutoSize = true, MaximumSize = new Size(460, 0), Font = new Font(Font, FontStyle.Bold) };
            layout.Controls.Add(headerLabel, 1, 0);
            // Null becomes empty, and surrounding blanks are trimmed.
            var innerLabel = new Label { Text = (innerMessage ?? string.Empty).Trim(), AutoSize = true, MaximumSize = new Size(460, 0), Margin = new Padding(3, 8, 3, 8) };
            layout.Controls.Add(innerLabel, 1, 1);

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            m_OkButton = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            buttons.Controls.Add(m_OkButton);
            AcceptButton = m_OkButton;
            // OK is the only result button, so Enter and Escape both close with OK.
            CancelButton = m_OkButton;

            if (m_Details.Length > 0)
            {
                m_DetailsBox = new TextBox
                {
                    Text = m_Details.Replace("\r\n", "\n").Replace("\n", Environment.NewLine),
                    Multiline = true,
                    ReadOnly = true,
                    ScrollBars = ScrollBars.Both,
                    WordWrap = false,
                    Size = new Size(460, 160),
                    Visible = !useExpandControl
                };
                layout.Controls.Add(m_DetailsBox, 1, 2);

                if (useExpandControl)
                {
                    var detailsButton = new Button { Text = "Details >>", AutoSize = true };
                    detailsButton.Click += (sender, e) =>
                    {
                        // Each click flips the visibility and the button's arrows with it.
                        m_DetailsBox.Visible = !m_DetailsBox.Visible;
                        detailsButton.Text = m_DetailsBox.Visible ? "Details <<" : "Details >>";
                    };
                    buttons.Controls.Add(detailsButton);
                }
            }

            // The buttons always sit in row 3, below the details row whether or not details exist.
            layout.Controls.Add(buttons, 1, 3);
            Controls.Add(layout);
            // Sets the icon once here, because the MessageState setter only runs on later changes.
            UpdateIcon();
        }

        public QuadriDCMMesage MessageState
        {
            get { return m_MessageState; }
            set
            {
                m_MessageState = value;
                UpdateIcon();
            }
        }

        public string ButtonText
        {
            get { return m_OkButton.Text; }
            // Changes only the caption; the button still closes with OK.
            set { m_OkButton.Text = value; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Only when requested and non-empty; the copied text is m_Details with its line
            // endings as given, not the normalized box text.
            if (m_CopyDetailsToClipboard && m_Details.Length > 0)
            {
                try
                {
                    // The clipboard can be held by another process, so this call can fail.
                    Clipboard.SetText(m_Details);
                }
                catch (Exception ex)
                {
                    m_Log.Warn("Could not copy the message details to the clipboard", ex);
                }
            }
        }

        private void UpdateIcon()
        {
            switch (m_MessageState)
            {
                case QuadriDCMMesage.Error:
                    m_Icon.Image = SystemIcons.Error.ToBitmap();
                    break;
                case QuadriDCMMesage.Warning:
                    m_Icon.Image = SystemIcons.Warning.ToBitmap();
                    break;
                // Covers Information and any other value.
                default:
                    m_Icon.Image = SystemIcons.Information.ToBitmap();
                    break;
            }
        }
    }
}
