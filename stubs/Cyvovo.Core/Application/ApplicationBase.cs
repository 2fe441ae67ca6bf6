// Stand-in for the host application (Cyvovo.Core): the one application object with its main
// window and data manager.
using System.Windows.Forms;
using Cyvovo.Core.Model;

namespace Cyvovo.Core.Application
{
    public class ApplicationBase
    {
        private static readonly DataManager m_DataManager = new DataManager();

        public static ApplicationBase Instance { get; private set; }

        public static DataManager DataManager
        {
            get { return m_DataManager; }
        }

        public Form MainForm { get; private set; }

        public ApplicationBase(Form mainForm)
        {
            MainForm = mainForm;
            Instance = this;
        }
    }
}
