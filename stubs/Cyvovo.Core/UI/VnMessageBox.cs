// Stand-in for the host's message box (Cyvovo.Core): a WinForms message box with the host's icons.
using System.Windows.Forms;

namespace Cyvovo.Core.UI
{
    public enum VnMessageBoxIcon
    {
        None,
        Information,
        Question,
        Warning,
        Error
    }

    public static partial class VnMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, VnMessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, ToMessageBoxIcon(icon));
        }

        private static MessageBoxIcon ToMessageBoxIcon(VnMessageBoxIcon icon)
        {
            switch (icon)
            {
                case VnMessageBoxIcon.Information:
                    return MessageBoxIcon.Information;
                case VnMessageBoxIcon.Question:
                    return MessageBoxIcon.Question;
                case VnMessageBoxIcon.Warning:
                    return MessageBoxIcon.Warning;
                case VnMessageBoxIcon.Error:
                    return MessageBoxIcon.Error;
                default:
                    return MessageBoxIcon.None;
            }
        }
    }
}
