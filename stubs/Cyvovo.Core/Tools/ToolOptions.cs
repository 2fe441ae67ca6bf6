// Stand-in for the host's tool options (Cyvovo.Core): the settings a tool shares with its ribbon
// controls; every change is reported, the changes between BeginUpdate and EndUpdate once.
using System;

namespace Cyvovo.Core.Tools
{
    public class ToolOptions
    {
        private int m_UpdateCount;
        private bool m_ChangedDuringUpdate;

        public ToolOptions()
        {
        }

        /// <summary>Options reset when their tool starts (a stand-in keeps the flag only).</summary>
        public ToolOptions(bool resetOnActivate)
        {
            ResetOnActivate = resetOnActivate;
        }

        public bool ResetOnActivate { get; private set; }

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
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Reports a change made from outside the options.
        /// </summary>
        protected virtual void OnChanged(EventArgs e)
        {
            Changed?.Invoke(this, e);
        }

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
            OnChanged(EventArgs.Empty);
        }
    }
}
