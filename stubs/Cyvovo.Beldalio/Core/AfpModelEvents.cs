// Stand-in for the model engine (Cyvovo.Beldalio.Core): a model tells its listeners, and the host's
// data manager, which features were added to it.
using System;
using Cyvovo.Core.Application;
using Cyvovo.Core.Model;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriFeatureItem : IObjectBase
    {
    }

    public partial class QuadriNetElementItem : IObjectBase
    {
    }

    public partial class QuadriModel
    {
        public event EventHandler<ObjectModelEventArgs> ObjectsAdded;

        public event EventHandler<ObjectModelEventArgs> ObjectsRemoved;

        public event EventHandler<ObjectModelEventArgs> ObjectsUpdated;

        internal void RaiseObjectsAdded(params IObjectBase[] objects)
        {
            var e = new ObjectModelEventArgs(new ObjectCollection(objects));
            ObjectsAdded?.Invoke(this, e);
            ApplicationBase.DataManager.OnObjectsAdded(this, e);
        }

        internal void RaiseObjectsRemoved(params IObjectBase[] objects)
        {
            var e = new ObjectModelEventArgs(new ObjectCollection(objects));
            ObjectsRemoved?.Invoke(this, e);
            ApplicationBase.DataManager.OnObjectsRemoved(this, e);
        }

        internal void RaiseObjectsUpdated(params IObjectBase[] objects)
        {
            var e = new ObjectModelEventArgs(new ObjectCollection(objects));
            ObjectsUpdated?.Invoke(this, e);
            ApplicationBase.DataManager.OnObjectsUpdated(this, e);
        }
    }
}
