/*
 * Event data carrying a pair of ServerModelInfo values from before and after a change, both
 * settable after construction.
 */
using System;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    internal class EntityInfoEventArgs : EventArgs
    {
        public EntityInfoEventArgs(ServerModelInfo oldInfo, ServerModelInfo newInfo)
        {
            OldInfo = oldInfo;
            NewInfo = newInfo;
        }

        internal ServerModelInfo NewInfo { get; set; }
        internal ServerModelInfo OldInfo { get; set; }
    }
}
