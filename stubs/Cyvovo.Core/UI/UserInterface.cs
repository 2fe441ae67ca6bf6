// Stand-in for the host's user interface (Cyvovo.Core): the main form and the window manager.
using System.Windows.Forms;

namespace Cyvovo.Core.UI
{
    public partial class UserInterface
    {
        public UserInterface(Form mainForm)
        {
            MainForm = mainForm;
            WindowManager = new WindowManager(mainForm);
        }

        public Form MainForm { get; private set; }

        public WindowManager WindowManager { get; private set; }
    }
}
