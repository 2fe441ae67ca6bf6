// Stand-in for the model engine's graphical query (Cyvovo.Beldalio.Core.UI.SystemEditor.
// GraphicalQuery): the serialization binder the action diagrams are read with, so that actions
// saved under older type names still load.
using System.Runtime.Serialization;

namespace Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery
{
    public class SerializationSettings
    {
        public static SerializationSettings Instance { get; } = new SerializationSettings();

        /// <summary>The binder diagrams are read with; null for the default type lookup.</summary>
        public SerializationBinder Binder { get; private set; }

        public void RegisterBinder(SerializationBinder binder)
        {
            Binder = binder;
        }
    }
}
