// Stand-in for the host's user-log list (Cyvovo.Core): a log4net appender on the logger "UserLog"
// that keeps the entries the user log shows until it is cleared.
using System;
using System.Collections.Generic;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace Cyvovo.Core.Log
{
    public class UserLogAppender : AppenderSkeleton
    {
        private readonly List<LoggingEvent> m_Entries = new List<LoggingEvent>();
        private bool m_Attached;

        public static UserLogAppender Instance { get; } = new UserLogAppender();

        public event EventHandler EntryAdded;

        public event EventHandler Cleared;

        public IList<LoggingEvent> Entries
        {
            get
            {
                lock (m_Entries)
                    return m_Entries.ToArray();
            }
        }

        public void Clear()
        {
            lock (m_Entries)
                m_Entries.Clear();
            Cleared?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the appender to the "UserLog" logger once; the log4net repository counts as
        /// configured from then on, so user-log entries are written even without other setup.
        /// </summary>
        internal void Attach()
        {
            if (m_Attached)
                return;
            m_Attached = true;
            var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(UserLogAppender).Assembly);
            ActivateOptions();
            ((Logger)hierarchy.GetLogger(UserLog.RootLoggerName)).AddAppender(this);
            hierarchy.Configured = true;
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            loggingEvent.Fix = FixFlags.Message | FixFlags.Exception;
            lock (m_Entries)
                m_Entries.Add(loggingEvent);
            EntryAdded?.Invoke(this, EventArgs.Empty);
        }
    }
}
