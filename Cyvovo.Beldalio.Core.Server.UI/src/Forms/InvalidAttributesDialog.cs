/*
 * Shows a refused share together with the contents of the server's log file. Init must be called
 * before the dialog is shown: it sets the message, loads the log text into the box and decides
 * whether the open button works. The open button passes the stored path to Process.Start.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Shown when the server refused a share because of invalid objects: the server's message and
    /// the log file it wrote, which the user can open.
    /// </summary>
    public class InvalidAttributesDialog : Form
    {
        private readonly Label m_MessageLabel;
        private readonly TextBox m_LogBox;
        private readonly Button m_OpenButton;
        /// <summary>
        /// Set by Init and read by the open button's click handler.
        /// </summary>
        private string m_LogFileName;

        public InvalidAttributesDialog()
        {
            Text = "Share failed";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(560, 360);

            m_MessageLabel = new Label { Dock = DockStyle.Top, Height = 48, Padding = new Padding(6, 8, 6, 0) };
            // With wrapping off and both scroll bars, long log lines stay on one line.
            m_LogBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 36 };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            m_OpenButton = new Button { Text = "Open log file", AutoSize = true };
            // Only reachable when Init found the file, because the button is disabled otherwise.
            m_OpenButton.Click += (sender, e) => Process.Start(m_LogFileName);
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(m_OpenButton);
            // The fill box is added first, so the label and the button panel added after it take
            // the top and bottom edges and the box fills what remains.
            Controls.Add(m_LogBox);
            Controls.Add(m_MessageLabel);
            Controls.Add(buttons);
            AcceptButton = okButton;
            // OK is the only button, so Enter and Escape both close the dialog.
            CancelButton = okButton;
        }

        public void Init(string logFileName, string message)
        {
            m_LogFileName = logFileName;
            m_MessageLabel.Text = message;
            // The file must exist at this moment; a null or empty path counts as missing.
            bool exists = !string.IsNullOrEmpty(logFileName) && File.Exists(logFileName);
            m_OpenButton.Enabled = exists;
            try
            {
                // When the file is missing the path is still shown, e.g. "Log file: " followed by
                // the expected path.
                m_LogBox.Text = exists ? File.ReadAllText(logFileName) : "Log file: " + logFileName;
            }
            catch (IOException ex)
            {
                // Read errors are shown in the box instead of being thrown; exceptions that are
                // not IOException still propagate.
                m_LogBox.Text = "Log file " + logFileName + " could not be read: " + ex.Message;
            }
        }
    }
}
