// Stand-in for the host's main window (Cyvovo.Core): a ribbon area for the parts' tools above a
// list of the open models, the active one marked.
using System;
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.Model;

namespace Cyvovo.Core.UI
{
    public class MainWindow : Form
    {
        private readonly TabControl m_Ribbon = new TabControl();
        private readonly ListBox m_Models = new ListBox();

        public MainWindow()
        {
            Text = "Beldalio";
            Width = 1024;
            Height = 700;
            m_Ribbon.Dock = DockStyle.Top;
            m_Ribbon.Height = 110;
            m_Models.Dock = DockStyle.Fill;
            Controls.Add(m_Models);
            Controls.Add(m_Ribbon);
            ApplicationBase.DataManager.ActiveModelChanged += (s, e) => ShowModels();
        }

        private void ShowModels()
        {
            IModel active = ApplicationBase.DataManager.ActiveModel;
            m_Models.Items.Clear();
            foreach (IModel model in ApplicationBase.DataManager.Models)
                m_Models.Items.Add((model == active ? "* " : "  ") + model);
            Text = active == null ? "Beldalio" : "Beldalio - " + active;
        }
    }
}
