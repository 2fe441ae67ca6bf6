// Stand-in for the host's selection (Cyvovo.Core): the one current selection of objects, replaced,
// grown or shrunk by the items the user chooses.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cyvovo.Core.Model;

namespace Cyvovo.Core.Selection
{
    public partial class SelectManager
    {
        public static SelectManager Instance { get; } = new SelectManager();

        public SelectionSet CurrentSelection { get; } = new SelectionSet();

        public event EventHandler SelectionChanged;

        public void ClearCurrentSelection()
        {
            if (CurrentSelection.Count == 0)
                return;
            CurrentSelection.Items.Clear();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void MultipleItemsChosen(IEnumerable<SelectedItemBase> items, ItemCombinationMethod method)
        {
            List<IObjectBase> chosen = items.Select(i => i.Item).Where(i => i != null && (SelectCondition == null || SelectCondition.IsTrue(i))).ToList();
            List<IObjectBase> selection = CurrentSelection.Items;
            switch (method)
            {
                case ItemCombinationMethod.Replace:
                    selection.Clear();
                    selection.AddRange(chosen.Distinct());
                    break;
                case ItemCombinationMethod.Add:
                    selection.AddRange(chosen.Where(i => !selection.Contains(i)).Distinct());
                    break;
                case ItemCombinationMethod.Remove:
                    selection.RemoveAll(chosen.Contains);
                    break;
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class SelectionSet
    {
        internal List<IObjectBase> Items { get; } = new List<IObjectBase>();

        /// <summary>
        /// A live view: it changes with the selection.
        /// </summary>
        public IEnumerable<IObjectBase> AllObjectItems
        {
            get { return new ReadOnlyCollection<IObjectBase>(Items); }
        }

        public int Count
        {
            get { return Items.Count; }
        }
    }

    public partial class SelectedItemBase
    {
        public SelectedItemBase(IObjectBase item)
        {
            Item = item;
        }

        public IObjectBase Item { get; private set; }
    }

    public enum ItemCombinationMethod
    {
        Replace,
        Add,
        Combine = Add,
        Remove,
        OverwriteSelection = Replace
    }
}
