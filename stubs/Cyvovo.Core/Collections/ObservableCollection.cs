// Stand-in for the host's observable collection (Cyvovo.Core): a list that reports each item added
// or removed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cyvovo.Core.Collections
{
    public class ObservableCollection<T> : Collection<T>
    {
        public event EventHandler<ObservableCollectionEventArgs<T>> CollectionChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            OnCollectionChanged(new ObservableCollectionEventArgs<T>(CollectionChangeType.Add, item));
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            OnCollectionChanged(new ObservableCollectionEventArgs<T>(CollectionChangeType.Removed, item));
        }

        protected override void SetItem(int index, T item)
        {
            T old = this[index];
            base.SetItem(index, item);
            OnCollectionChanged(new ObservableCollectionEventArgs<T>(CollectionChangeType.Removed, old));
            OnCollectionChanged(new ObservableCollectionEventArgs<T>(CollectionChangeType.Add, item));
        }

        /// <summary>
        /// Reports each cleared item as removed.
        /// </summary>
        protected override void ClearItems()
        {
            List<T> items = this.ToList();
            base.ClearItems();
            foreach (T item in items)
                OnCollectionChanged(new ObservableCollectionEventArgs<T>(CollectionChangeType.Removed, item));
        }

        protected virtual void OnCollectionChanged(ObservableCollectionEventArgs<T> e)
        {
            CollectionChanged?.Invoke(this, e);
        }
    }

    public class ObservableCollectionEventArgs<T> : EventArgs
    {
        public ObservableCollectionEventArgs(CollectionChangeType changeType, T changedItem)
        {
            ChangeType = changeType;
            ChangedItem = changedItem;
        }

        public CollectionChangeType ChangeType { get; private set; }

        public T ChangedItem { get; private set; }
    }

    public enum CollectionChangeType
    {
        Add,
        Removed
    }
}
