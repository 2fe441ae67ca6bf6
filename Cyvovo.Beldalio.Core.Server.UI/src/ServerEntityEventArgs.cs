/*
 * Event data that carries one ServerEntity, set at construction and read-only afterward.
 */
using System;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    public class ServerEntityEventArgs : EventArgs
    {
        public ServerEntityEventArgs(ServerEntity entity)
        {
            Entity = entity;
        }
        public ServerEntity Entity { get; }
    }
}
