// Stand-in for the host's user log (Cyvovo.Core): one log4net logger per class under the logger
// "UserLog", whose entries also go to the user-log list (UserLogAppender).
using System;
using System.Collections.Generic;
using log4net;
using log4net.Core;

namespace Cyvovo.Core.Log
{
    public class UserLog : LogImpl, IUserLog
    {
        public const string RootLoggerName = "UserLog";

        private static readonly Dictionary<Type, UserLog> m_Logs = new Dictionary<Type, UserLog>();
        private static readonly Dictionary<string, UserLog> m_NamedLogs = new Dictionary<string, UserLog>();

        private UserLog(ILogger logger)
            : base(logger)
        {
        }

        /// <summary>
        /// The user log of a class, named "UserLog.&lt;class&gt;".
        /// </summary>
        public static UserLog GetLogger(Type type)
        {
            lock (m_Logs)
            {
                UserLog log;
                Type key = type ?? typeof(object);
                if (!m_Logs.TryGetValue(key, out log))
                {
                    UserLogAppender.Instance.Attach();
                    log = new UserLog(LogManager.GetLogger(typeof(UserLog).Assembly, RootLoggerName + "." + key.FullName).Logger);
                    m_Logs.Add(key, log);
                }
                return log;
            }
        }

        /// <summary>
        /// The user log of a name, named "UserLog.&lt;name&gt;".
        /// </summary>
        public static UserLog GetLogger(string name)
        {
            lock (m_Logs)
            {
                UserLog log;
                string key = name ?? string.Empty;
                if (!m_NamedLogs.TryGetValue(key, out log))
                {
                    UserLogAppender.Instance.Attach();
                    log = new UserLog(LogManager.GetLogger(typeof(UserLog).Assembly, RootLoggerName + "." + key).Logger);
                    m_NamedLogs.Add(key, log);
                }
                return log;
            }
        }

        public void Clear()
        {
            UserLogAppender.Instance.Clear();
        }
    }
}
