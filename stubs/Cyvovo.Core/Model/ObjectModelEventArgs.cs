// Stand-in for the host's model events (Cyvovo.Core): the objects a model added, removed or
// updated.
using System;
using System.Collections.Generic;

namespace Cyvovo.Core.Model
{
    public class ObjectCollection : List<IObjectBase>
    {
        public ObjectCollection()
        {
        }

        public ObjectCollection(IEnumerable<IObjectBase> objects)
            : base(objects)
        {
        }
    }

    public class ObjectModelEventArgs : EventArgs
    {
        public ObjectModelEventArgs(ObjectCollection objectCollection)
        {
            ObjectCollection = objectCollection;
        }

        public ObjectCollection ObjectCollection { get; private set; }
    }
}
