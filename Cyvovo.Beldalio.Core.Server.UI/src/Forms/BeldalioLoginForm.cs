/*
 * A log-on dialog built in code whose server properties each rebuild the address label when set,
 * so the label always reflects the latest scheme, host, port and sign-in page together. Callers
 * set the server fields, the user name and the options, then show it, and read UserName and
 * Password from the text boxes afterwards. InitUidAndPwd is the path without a shown form and
 * fills the same boxes from environment variables. When the dialog opens, focus goes to whichever
 * field still needs typing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// User name and password for a server. The server's address is shown above the fields; the
    /// dialog is shown again after a failed attempt with the values kept.
    /// </summary>
    public class BeldalioLoginForm : Form
    {
        /// <summary>
        /// Credentials for runs without forms (Beldalio.ShowForm false), read by InitUidAndPwd.
        /// </summary>
        public const string UserVariable = "BELDALIO_SERVER_USER";
        public const string PasswordVariable = "BELDALIO_SERVER_PASSWORD";

        private readonly Label m_ServerLabel;
        private readonly TextBox m_UserNameBox;
        private readonly TextBox m_PasswordBox;
        private readonly CheckBox m_AutoLoginCheck;
        /// <summary>
        /// Null until set; it only feeds the window title.
        /// </summary>
        private string m_ExtraTitleText;
        /// <summary>
        /// The server fields start empty and their setters turn null into empty, so
        /// UpdateServerLabel never joins a null.
        /// </summary>
        private string m_ServerName = string.Empty;
        private string m_ServerQMMWeb = string.Empty;
        private string m_ServerPort = string.Empty;
        private bool m_ServerUseSSL;
        /// <summary>
        /// Backing value for ShowAutoLogin; the setter keeps the check box's visibility in step
        /// with it.
        /// </summary>
        private bool m_ShowAutoLogin;

        public BeldalioLoginForm()
        {
            Text = "Log On";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(360, 190);

            m_ServerLabel = new Label { Location = new Point(12, 12), Size = new Size(336, 34) };
            var userLabel = new Label { Text = "User name:", Location = new Point(12, 58), AutoSize = true };
            m_UserNameBox = new TextBox { Location = new Point(100, 55), Size = new Size(248, 20) };
            var passwordLabel = new Label { Text = "Password:", Location = new Point(12, 88), AutoSize = true };
            m_PasswordBox = new TextBox { Location = new Point(100, 85), Size = new Size(248, 20), UseSystemPasswordChar = true };
            // Hidden until ShowAutoLogin is set to true.
            m_AutoLoginCheck = new CheckBox { Text = "Log on automatically", Location = new Point(100, 115), AutoSize = true, Visible = false };
            var okButton = new Button { Text = "Log On", DialogResult = DialogResult.OK, Location = new Point(192, 152), Size = new Size(75, 25) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 152), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { m_ServerLabel, userLabel, m_UserNameBox, passwordLabel, m_PasswordBox, m_AutoLoginCheck, okButton, cancelButton });
            // Enter logs on and Escape cancels.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public string UserName
        {
            // Trimmed on read, so " user1 " comes back as "user1"; the password is returned as
            // typed.
            get { return m_UserNameBox.Text.Trim(); }
            // Null clears the box.
            set { m_UserNameBox.Text = value ?? string.Empty; }
        }

        public string Password
        {
            get { return m_PasswordBox.Text; }
        }

        public bool UserNameTextBoxEnabled
        {
            get { return m_UserNameBox.Enabled; }
            set { m_UserNameBox.Enabled = value; }
        }

        public bool ShowAutoLogin
        {
            get { return m_ShowAutoLogin; }
            set { m_ShowAutoLogin = value; m_AutoLoginCheck.Visible = value; }
        }

        public string ExtraTitleText
        {
            get { return m_ExtraTitleText; }
            set
            {
                m_ExtraTitleText = value;
                // Example: "Production" gives the title "Log On - Production"; null or empty
                // restores plain "Log On".
                Text = string.IsNullOrEmpty(value) ? "Log On" : "Log On - " + value;
            }
        }

        public string ServerName
        {
            get { return m_ServerName; }
            set { m_ServerName = value ?? string.Empty; UpdateServerLabel(); }
        }

        public string ServerQMMWeb
        {
            get { return m_ServerQMMWeb; }
            set { m_ServerQMMWeb = value ?? string.Empty; UpdateServerLabel(); }
        }

        public string ServerPort
        {
            get { return m_ServerPort; }
            set { m_ServerPort = value ?? string.Empty; UpdateServerLabel(); }
        }

        public bool ServerUseSSL
        {
            get { return m_ServerUseSSL; }
            set { m_ServerUseSSL = value; UpdateServerLabel(); }
        }

        /// <summary>
        /// For a run without forms: the user name (unless one is given already) and the password
        /// come from the BELDALIO_SERVER_USER and BELDALIO_SERVER_PASSWORD environment variables.
        /// </summary>
        public void InitUidAndPwd()
        {
            string user = Environment.GetEnvironmentVariable(UserVariable);
            // A user name already in the box wins; the variable only fills an empty box.
            if (string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(user))
            {
                UserName = user;
            }
            // The password is always overwritten, with an empty string when the variable is not
            // set.
            m_PasswordBox.Text = Environment.GetEnvironmentVariable(PasswordVariable) ?? string.Empty;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The user name gets focus only when it is editable and still empty; otherwise the
            // password is focused and selected, so after a failed attempt typing replaces the kept
            // password.
            if (m_UserNameBox.Enabled && UserName.Length == 0)
            {
                m_UserNameBox.Focus();
            }
            else
            {
                m_PasswordBox.Focus();
                m_PasswordBox.SelectAll();
            }
        }

        private void UpdateServerLabel()
        {
            string address = string.Format("{0}://{1}{2}", m_ServerUseSSL ? "https" : "http", m_ServerName,
                string.IsNullOrEmpty(m_ServerPort) ? string.Empty : ":" + m_ServerPort);
            // The sign-in line is added only when ServerQMMWeb is non-empty; the 34-pixel label is
            // tall enough for both lines.
            m_ServerLabel.Text = string.IsNullOrEmpty(m_ServerQMMWeb)
                ? "Server: " + address
                : "Server: " + address + Environment.NewLine + "Sign-in: " + m_ServerQMMWeb;
        }
    }
}
