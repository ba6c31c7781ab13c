// Stand-in for the EZData data-binding library: Collection<T>, a list of contexts that screens
// show as lists, and Collection, its untyped base that bindings keep. Each change raises its
// event just before the list changes (so Count still gives the old size), in the order the calls
// are made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EZData
{
    public delegate void ItemInsertHandler(int position, Context insertedItem);

    public delegate void ItemRemoveHandler(int position);

    public abstract class Collection
    {
        private int _selectedIndex = -1;

        /// <summary>Before an item goes in at a position.</summary>
        public event ItemInsertHandler OnItemInsert;

        /// <summary>Before the item at a position goes out.</summary>
        public event ItemRemoveHandler OnItemRemove;

        /// <summary>Before every item goes out.</summary>
        public event Action OnItemsClear;

        /// <summary>After the items changed places.</summary>
        public event Action OnItemsReorder;

        /// <summary>After SelectedIndex changed.</summary>
        public event Action OnSelectionChange;

        public abstract int Count { get; }

        public int ItemsCount
        {
            get { return Count; }
        }

        /// <summary>The selected position, -1 when nothing is selected.</summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
        }

        internal abstract Context GetBaseItem(int index);

        public void SelectItem(int index)
        {
            if (index < -1 || index >= Count)
                index = -1;
            if (index == _selectedIndex)
                return;
            _selectedIndex = index;
            var handler = OnSelectionChange;
            if (handler != null)
                handler();
        }

        protected void RaiseInsert(int position, Context item)
        {
            var handler = OnItemInsert;
            if (handler != null)
                handler(position, item);
        }

        protected void RaiseRemove(int position)
        {
            var handler = OnItemRemove;
            if (handler != null)
                handler(position);
        }

        protected void RaiseClear()
        {
            var handler = OnItemsClear;
            if (handler != null)
                handler();
        }

        protected void RaiseReorder()
        {
            var handler = OnItemsReorder;
            if (handler != null)
                handler();
        }

        /// <summary>Keeps the selection on the same item after an insert or a removal.</summary>
        protected void ShiftSelection(int position, bool inserted)
        {
            if (_selectedIndex < 0)
                return;
            if (inserted)
            {
                if (position <= _selectedIndex)
                    _selectedIndex++;
            }
            else if (position == _selectedIndex)
            {
                SelectItem(-1);
            }
            else if (position < _selectedIndex)
            {
                _selectedIndex--;
            }
        }
    }

    public class Collection<T> : Collection where T : Context
    {
        private readonly List<T> _items = new List<T>();
        private readonly bool _autoSelect;

        public Collection()
        {
        }

        /// <summary>autoSelect: an item added to a collection with nothing selected becomes selected.</summary>
        public Collection(bool autoSelect)
        {
            _autoSelect = autoSelect;
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        /// <summary>A copy of the items, in order.</summary>
        public IEnumerable<T> Items
        {
            get { return _items.ToArray(); }
        }

        public T SelectedItem
        {
            get { return SelectedIndex >= 0 ? _items[SelectedIndex] : null; }
        }

        public T GetItem(int index)
        {
            return _items[index];
        }

        internal override Context GetBaseItem(int index)
        {
            return _items[index];
        }

        public void Add(T item)
        {
            Insert(_items.Count, item);
        }

        public void Insert(int position, T item)
        {
            RaiseInsert(position, item);
            _items.Insert(position, item);
            ShiftSelection(position, true);
            if (_autoSelect && SelectedIndex < 0)
                SelectItem(position);
        }

        public void Remove(T item)
        {
            int index = _items.IndexOf(item);
            if (index >= 0)
                RemoveAt(index);
        }

        public void Remove(int index)
        {
            RemoveAt(index);
        }

        public void RemoveAt(int index)
        {
            RaiseRemove(index);
            _items.RemoveAt(index);
            ShiftSelection(index, false);
        }

        public void Clear()
        {
            RaiseClear();
            _items.Clear();
            SelectItem(-1);
        }

        /// <summary>Orders the items (a stable sort); the selection stays on the same item.</summary>
        public void Sort(Comparison<T> comparison)
        {
            var selected = SelectedItem;
            var sorted = _items.OrderBy(item => item, Comparer<T>.Create(comparison)).ToList();
            _items.Clear();
            _items.AddRange(sorted);
            RaiseReorder();
            if (selected != null)
                SelectItem(_items.IndexOf(selected));
        }
    }
}
