// Stand-in for the host's document window (Cyvovo.Core): a plain form the window manager keeps.
using System.Windows.Forms;

namespace Cyvovo.Core.UI.Forms
{
    public class UiWindowBase : UiFormBase
    {
        public UiWindowBase()
        {
            Width = 640;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
