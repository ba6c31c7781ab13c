/*
 * Scroll that reconciles its child items with a data list instead of rebuilding them, keeping the
 * drag position.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CachedScroll<T, D> : Scroll where T: DynamicControl
{
    private List<T> _items = new List<T>();

    /// <summary>
    /// Each data entry reuses an item that FindItem matches among the items not yet claimed, and a
    /// matched item leaves the pending-delete list so it serves one entry only. Unmatched entries
    /// get new items added at the end. Leftover items are removed, cleaned and dropped. The drag
    /// amount saved first is restored after Update.
    /// </summary>
    public void UpdateItems(List<D> dataList)
    {
        var v = DragAmount;

        var itemsToDelete = new List<T>(_items);

        for (int i = 0; i < dataList.Count; i++)
        {
            var d = dataList[i];

            var old = FindItem(itemsToDelete, d);

            if (old != null)
            {
                itemsToDelete.Remove(old);
                UpdateItem(old, d);
            }
            else
            {
                var item = CreateItem(d);
                _items.Add(item);
                AddChild(item);
            }
        }

        foreach (var toDelete in itemsToDelete)
        {
            RemoveChild(toDelete);
            CleanItem(toDelete);
            _items.Remove(toDelete);
        }

        Update();

        ResetPosition(v);
    }

    protected abstract T FindItem(List<T> toDelete, D data);
    protected abstract void UpdateItem(T item, D data);
    protected abstract T CreateItem(D data);
    protected abstract void CleanItem(T item);
}
