// Stand-in for the host's wait cursor (Cyvovo.Core): shows the wait cursor until disposed.
using System;
using System.Windows.Forms;

namespace Cyvovo.Core.UI.Utils
{
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor m_Previous;

        public WaitCursor()
        {
            m_Previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = m_Previous;
        }
    }
}
