// Stand-in for the host's message box (Cyvovo.Core): the short forms - text only, text and caption,
// and with WinForms buttons and icon - owned by the active window.
using System.Windows.Forms;

namespace Cyvovo.Core.UI
{
    public static partial class VnMessageBox
    {
        public static DialogResult Show(string text)
        {
            return Show(text, string.Empty);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Show(text, caption, buttons, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(Form.ActiveForm, text, caption, buttons, icon);
        }
    }
}
