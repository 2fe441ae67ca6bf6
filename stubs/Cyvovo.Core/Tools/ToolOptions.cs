// Stand-in for the host's tool options (Cyvovo.Core): the settings a tool shares with its ribbon
// controls; every change is reported, the changes between BeginUpdate and EndUpdate once.
using System;

namespace Cyvovo.Core.Tools
{
    public class ToolOptions
    {
        private int m_UpdateCount;
        private bool m_ChangedDuringUpdate;

        public event EventHandler Changed;

        public virtual void Reset()
        {
        }

        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        public void EndUpdate()
        {
            if (m_UpdateCount == 0 || --m_UpdateCount > 0 || !m_ChangedDuringUpdate)
                return;
            m_ChangedDuringUpdate = false;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reports a change made from outside the options.
        /// </summary>
        public void NotifyChanged()
        {
            NotifyChange();
        }

        protected void NotifyChange()
        {
            if (m_UpdateCount > 0)
            {
                m_ChangedDuringUpdate = true;
                return;
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
