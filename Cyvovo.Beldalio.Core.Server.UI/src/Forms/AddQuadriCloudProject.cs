using System.Drawing;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.Server.UI.Backstage;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// The window of the server projects page. It closes with OK once a project was downloaded
    /// and opened.
    /// </summary>
    public class AddQuadriCloudProject : Form
    {
        private readonly CloudProjectsPanel m_Panel;

        public AddQuadriCloudProject()
        {
            Text = "Server Projects";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(1000, 640);

            m_Panel = new CloudProjectsPanel { Dock = DockStyle.Fill };
            m_Panel.WorksetOpened += (sender, e) => DialogResult = DialogResult.OK;
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 36 };
            var closeButton = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(closeButton);
            Controls.Add(m_Panel);
            Controls.Add(buttons);
            CancelButton = closeButton;

            Load += (sender, e) => InitExplorer();
        }

        /// <summary>
        /// Reads the server connections again and rebuilds the tree.
        /// </summary>
        public void InitExplorer()
        {
            m_Panel.InitExplorer();
        }
    }
}
