/*
 * Modal yes/no dialog for a server certificate warning. The caller sets Connection to fill the
 * heading and SSLMessage to show the details, then reads DialogResult and Remember after the
 * dialog closes. Yes returns OK, while No or Escape returns Cancel. Remember is worked out only at
 * closing.
 */
using System.Drawing;
using System.Windows.Forms;
using QuadriBIMClientAPI.Model;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Asks whether to trust a server whose certificate raised a warning. OK accepts the
    /// connection; Remember stays true for the rest of the session once the user accepted with
    /// "Remember my answer" ticked.
    /// </summary>
    public class SSLWarningDialog : Form
    {
        private readonly Label m_ServerLabel;
        private readonly TextBox m_MessageBox;
        private readonly CheckBox m_RememberCheck;
        /// <summary>
        /// Kept only so the getter can return it. The setter also rewrites the heading label.
        /// </summary>
        private ServerProperties m_Connection;

        public SSLWarningDialog()
        {
            Text = "Secure connection";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(440, 244);

            var icon = new PictureBox { Image = SystemIcons.Warning.ToBitmap(), Location = new Point(12, 12), Size = new Size(32, 32) };
            m_ServerLabel = new Label { Location = new Point(56, 12), Size = new Size(372, 36) };
            m_MessageBox = new TextBox { Location = new Point(56, 52), Size = new Size(372, 100), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            var question = new Label { Text = "Do you want to connect anyway?", Location = new Point(56, 158), AutoSize = true };
            m_RememberCheck = new CheckBox { Text = "Remember my answer", Location = new Point(56, 180), AutoSize = true };
            var yesButton = new Button { Text = "Yes", DialogResult = DialogResult.OK, Location = new Point(272, 210), Size = new Size(75, 25) };
            var noButton = new Button { Text = "No", DialogResult = DialogResult.Cancel, Location = new Point(353, 210), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { icon, m_ServerLabel, m_MessageBox, question, m_RememberCheck, yesButton, noButton });
            AcceptButton = yesButton;
            CancelButton = noButton;

            SSLMessage = string.Empty;
        }

        public ServerProperties Connection
        {
            get { return m_Connection; }
            set
            {
                m_Connection = value;
                // A null connection clears the heading. Otherwise alias Main on host srv with port
                // 443 reads "The server Main (srv:443) reported a problem with its certificate."
                m_ServerLabel.Text = value == null
                    ? string.Empty
                    : string.Format("The server {0} ({1}:{2}) reported a problem with its certificate.", value.Alias, value.ServerName, value.Port);
            }
        }

        public string SSLMessage
        {
            get { return m_MessageBox.Text; }
            // Null is stored as an empty string, so the getter never returns null.
            set { m_MessageBox.Text = value ?? string.Empty; }
        }

        public bool Remember { get; private set; }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Read after the base call, once DialogResult is final. Closing with No or the
            // window's close box gives false even when the box is ticked.
            Remember = DialogResult == DialogResult.OK && m_RememberCheck.Checked;
        }
    }
}
