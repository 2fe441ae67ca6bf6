// Stand-in for the host's user log (Cyvovo.Core): the manager that hands out the user log of a
// class (the same log as ApplicationBase.GetUserLogger).
using System;

namespace Cyvovo.Core.Log
{
    public static class UserLogManager
    {
        public static IUserLog GetLogger(Type type)
        {
            return UserLog.GetLogger(type);
        }

        /// <summary>The user log named by the caller (shares the one user log sink).</summary>
        public static IUserLog GetLogger(string name)
        {
            return UserLog.GetLogger(name);
        }
    }
}
