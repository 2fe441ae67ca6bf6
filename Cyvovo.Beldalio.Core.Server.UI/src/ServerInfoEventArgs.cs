/*
 * Carries the previous and new project info for a change notification, stored exactly as passed
 * in.
 */
using System;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    class ServerInfoEventArgs : EventArgs
    {
        public ServerInfoEventArgs(ServerProjectInfoModel oldInfo, ServerProjectInfoModel newInfo)
        {
            OldInfo = oldInfo;
            NewInfo = newInfo;
        }

        internal ServerProjectInfoModel NewInfo { get; set; }

        internal ServerProjectInfoModel OldInfo { get; set; }
    }
}
