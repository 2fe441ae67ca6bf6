// Stand-in for the host's event data of a change of the active window (Cyvovo.Core).
using System;
using System.Windows.Forms;

namespace Cyvovo.Core.UI.Forms
{
    public class FormChangedEventArgs : EventArgs
    {
        public FormChangedEventArgs(Form oldForm, Form newForm)
        {
            OldForm = oldForm;
            NewForm = newForm;
        }

        public Form OldForm { get; private set; }

        public Form NewForm { get; private set; }
    }
}
