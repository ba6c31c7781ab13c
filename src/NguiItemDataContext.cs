/*
 * Data context for one generated list item. It holds the item's Context, index and selection flag,
 * and forwards clicks to the owning NguiItemsSourceBinding. SetContext stores the context and then
 * makes every NguiBinding and NguiMultiBinding beneath this object rebind against it.
 */
using UnityEngine;
using System.Collections;
using EZData;

[System.Serializable]
public class NguiItemDataContext : NguiDataContext
{
    public NguiItemsSourceBinding ItemsSource { get; private set; }

    public bool Selected {
        get { return _selected; }
        private set {
            // The event fires only when the value actually changes and there is a subscriber.
            // Setting the same value raises nothing.
            var changed = value != _selected && OnSelectedChange != null;
            _selected = value;
            if (changed)
            {
                OnSelectedChange();
            }
        }
    }
    private bool _selected = false;

    public int Index { get; private set; }

    public event System.Action OnSelectedChange;

    void Start()
    {
        StartCoroutine(ItemSourceBindingCoroutine());
    }

    IEnumerator ItemSourceBindingCoroutine()
    {
        // The items source is looked up one second after Start, so OnClick does nothing until
        // then. The search checks this object first, then its parents.
        yield return new WaitForSeconds(1f);
        if(ItemsSource == null)
            ItemsSource = gameObject.GetComponent<NguiItemsSourceBinding>();

        if(ItemsSource == null)
            ItemsSource	= gameObject.GetComponentInParent<NguiItemsSourceBinding>();
    }

    void OnClick()
    {
        if (ItemsSource != null)
        {
            ItemsSource.OnSelectionChange(gameObject);
        }
    }

    public void SetSelected(bool selected)
    {
        this.Selected = selected;
    }

    public void SetIndex(int index)
    {
        this.Index = index;
    }

    public void SetContext(Context c)
    {
        // The context is stored before the children rebind, so they resolve their paths against
        // it.
        _context = c;

        var bindings = gameObject.GetComponentsInChildren<NguiBinding>();
        foreach (var b in bindings)
        {
            b.UpdateBinding(this);
        }

        var multibindings = gameObject.GetComponentsInChildren<NguiMultiBinding>();
        foreach (var b in multibindings)
        {
            b.UpdateBinding(this);
        }
    }
}
