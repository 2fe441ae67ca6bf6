// Stand-in for the model engine's graphical query (Cyvovo.Beldalio.Core.UI.SystemEditor.
// GraphicalQuery): an action tells the diagram (its shape and settings panel) that its properties
// changed, through the notifier it holds.
using System;

namespace Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes
{
    /// <summary>Raises PropertiesChanged for the object it belongs to.</summary>
    [Serializable]
    public class PropertiesChangedNotifier
    {
        private readonly object m_Owner;

        public PropertiesChangedNotifier(object owner)
        {
            m_Owner = owner;
        }

        [field: NonSerialized]
        public event EventHandler PropertiesChanged;

        public void NotifyPropertiesChanged()
        {
            var handler = PropertiesChanged;
            if (handler != null)
                handler(m_Owner, EventArgs.Empty);
        }
    }

    public partial class ExternalActionShape
    {
        public abstract partial class Action
        {
            [NonSerialized]
            protected PropertiesChangedNotifier m_propChangedNotifier;

            protected Action()
            {
                m_propChangedNotifier = new PropertiesChangedNotifier(this);
            }

            /// <summary>The diagram listens here for changes of the action's properties.</summary>
            public PropertiesChangedNotifier PropertiesNotifier
            {
                get { return m_propChangedNotifier ?? (m_propChangedNotifier = new PropertiesChangedNotifier(this)); }
            }
        }
    }
}
