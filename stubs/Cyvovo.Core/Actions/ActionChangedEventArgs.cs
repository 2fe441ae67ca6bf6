// Stand-in for the host's event data of a ribbon item whose state the user changed (Cyvovo.Core).
using System;

namespace Cyvovo.Core.Actions
{
    public class ActionChangedEventArgs : EventArgs
    {
    }
}
