// Stand-in for the EZData data-binding library (its NGUI binding side): the binding of a
// Collection at Path to a list of views. Each item gets a view made by the list item template
// component on the same object (a method Instantiate(Context, int) returning a GameObject), put
// under this object; removals destroy it. Selection goes both ways: a tapped item view selects
// its item, and each view gets SetSelected(bool) and SetIndex(int) messages.
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class NguiItemsSourceBinding : NguiBinding
{
    private const string TemplateComponent = "NguiListItemTemplate";

    protected Collection _collection;
    private readonly List<GameObject> _views = new List<GameObject>();

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        _collection = context == null ? null : context.FindCollection(Path, this);
        if (_collection == null)
            return;
        _collection.OnItemInsert += OnItemInsert;
        _collection.OnItemRemove += OnItemRemove;
        _collection.OnItemsClear += OnItemsClear;
        _collection.OnItemsReorder += OnItemsReorderChange;
        _collection.OnSelectionChange += ShowSelection;
        CreateViews();
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_collection != null)
        {
            _collection.OnItemInsert -= OnItemInsert;
            _collection.OnItemRemove -= OnItemRemove;
            _collection.OnItemsClear -= OnItemsClear;
            _collection.OnItemsReorder -= OnItemsReorderChange;
            _collection.OnSelectionChange -= ShowSelection;
            _collection = null;
        }
        DestroyViews();
    }

    /// <summary>Runs before the item goes into the collection.</summary>
    protected virtual void OnItemInsert(int position, Context item)
    {
        var view = CreateView(item, position);
        if (view == null)
            return;
        _views.Insert(Mathf.Clamp(position, 0, _views.Count), view);
        SendIndices();
    }

    /// <summary>Runs before the item leaves the collection.</summary>
    protected virtual void OnItemRemove(int position)
    {
        if (position < 0 || position >= _views.Count)
            return;
        Destroy(_views[position]);
        _views.RemoveAt(position);
        SendIndices();
    }

    protected virtual void OnItemsClear()
    {
        DestroyViews();
    }

    /// <summary>Runs after the items changed places: the views are made again in the new order.</summary>
    protected virtual void OnItemsReorderChange()
    {
        DestroyViews();
        CreateViews();
    }

    /// <summary>An item view was tapped: its item becomes the selected one.</summary>
    public void OnSelectionChange(GameObject item)
    {
        int index = _views.IndexOf(item);
        if (_collection != null && index >= 0)
            _collection.SelectItem(index);
    }

    private void ShowSelection()
    {
        for (int i = 0; i < _views.Count; i++)
            _views[i].SendMessage("SetSelected", i == _collection.SelectedIndex, SendMessageOptions.DontRequireReceiver);
    }

    private void SendIndices()
    {
        for (int i = 0; i < _views.Count; i++)
            _views[i].SendMessage("SetIndex", i, SendMessageOptions.DontRequireReceiver);
    }

    private void CreateViews()
    {
        for (int i = 0; i < _collection.Count; i++)
        {
            var view = CreateView(_collection.GetBaseItem(i), i);
            if (view != null)
                _views.Add(view);
        }
        ShowSelection();
    }

    private void DestroyViews()
    {
        foreach (var view in _views)
        {
            if (view != null)
                Destroy(view);
        }
        _views.Clear();
    }

    private GameObject CreateView(Context item, int index)
    {
        var template = GetComponent(TemplateComponent);
        if (template == null)
            return null;
        var instantiate = template.GetType().GetMethod("Instantiate", new[] { typeof(Context), typeof(int) });
        if (instantiate == null)
            return null;
        var view = instantiate.Invoke(template, new object[] { item, index }) as GameObject;
        if (view != null)
            view.transform.parent = transform;
        return view;
    }
}
