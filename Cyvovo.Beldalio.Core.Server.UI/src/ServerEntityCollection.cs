/*
 * Observable collection of ServerEntity items that adds no members of its own.
 */
using DevExpress.Data;
using Cyvovo.Core.Collections;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    public class ServerEntityCollection : ObservableCollection<ServerEntity>
    {
    }
}
