// Stand-in for the host's data manager (Cyvovo.Core): the objects added to, removed from or updated
// in any open model, as the models report them.
using System;

namespace Cyvovo.Core.Model
{
    public partial class DataManager
    {
        public event EventHandler<ObjectModelEventArgs> ObjectsAdded;

        public event EventHandler<ObjectModelEventArgs> ObjectsRemoved;

        public event EventHandler<ObjectModelEventArgs> ObjectsUpdated;

        /// <summary>A model reports objects added to it; the sender is the model.</summary>
        public void OnObjectsAdded(object model, ObjectModelEventArgs e)
        {
            ObjectsAdded?.Invoke(model, e);
        }

        public void OnObjectsRemoved(object model, ObjectModelEventArgs e)
        {
            ObjectsRemoved?.Invoke(model, e);
        }

        public void OnObjectsUpdated(object model, ObjectModelEventArgs e)
        {
            ObjectsUpdated?.Invoke(model, e);
        }
    }
}
