// Stand-in for the EZData data-binding library (its NGUI binding side): NguiBaseBinding, the base
// of every binding component. A binding binds when it starts and whenever its item context is
// set (UpdateBinding): Unbind, Bind, then OnChange so the view takes the current values. It
// unbinds when destroyed.
using System;
using System.Collections.Generic;
using EZData;
using EZDataBinding;
using UnityEngine;

public class NguiBaseBinding : MonoBehaviour
{
    private readonly List<Action> _unwatch = new List<Action>();
    private bool _bound;

    /// <summary>The paths this binding reads.</summary>
    public virtual IList<string> ReferencedPaths
    {
        get { return new List<string>(); }
    }

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        UpdateBinding();
    }

    protected virtual void OnDestroy()
    {
        if (!_bound)
            return;
        _bound = false;
        Unbind();
    }

    public void UpdateBinding()
    {
        if (_bound)
            Unbind();
        _bound = true;
        Bind();
        OnChange();
    }

    /// <summary>The item context above this binding changed: bind again.</summary>
    public void UpdateBinding(NguiDataContext context)
    {
        // A binding a placeholder made stands for the bindings of a prefab that isn't shipped: the
        // context's GameObject links left empty point at blank children named after them.
        if (gameObject.Placeholder && context.Context != null)
            foreach (var p in context.Context.GetType().GetProperties())
            {
                var link = p.PropertyType == typeof(Property<GameObject>) ? (Property<GameObject>)p.GetValue(context.Context) : null;
                if (link != null && link.GetValue() == null)
                    link.SetValue(transform.Find(p.Name.Replace("Property", string.Empty)).gameObject);
            }
        UpdateBinding();
    }

    protected virtual void Bind()
    {
    }

    /// <summary>Drops what Bind found; the base stops watching the contexts the paths ran through.</summary>
    protected virtual void Unbind()
    {
        foreach (var unwatch in _unwatch)
            unwatch();
        _unwatch.Clear();
    }

    /// <summary>A bound value changed.</summary>
    protected virtual void OnChange()
    {
    }

    /// <summary>The nearest NguiDataContext up the hierarchy whose context holds the path's
    /// first name, else the nearest one; null when there is none.</summary>
    protected NguiDataContext GetContext(string path)
    {
        NguiDataContext nearest = null;
        string first = Binder.FirstName(path);
        for (var t = transform; t != null; t = t.parent)
        {
            var context = t.GetComponent<NguiDataContext>();
            if (context == null)
                continue;
            if (nearest == null)
                nearest = context;
            if (Binder.HasMember(context.Context, first))
                return context;
        }
        return nearest;
    }

    protected bool TryFindProperty<T>(NguiDataContext context, string path, out Property property)
    {
        property = context == null ? null : context.FindProperty<T>(path, this);
        return property != null;
    }

    internal void Watch(IVariableContext variable)
    {
        Action rebind = UpdateBinding;
        variable.OnChange += rebind;
        _unwatch.Add(() => variable.OnChange -= rebind);
    }

    internal void Watch(Property property)
    {
        NotifyPropertyChanged rebind = UpdateBinding;
        property.OnChange += rebind;
        _unwatch.Add(() => property.OnChange -= rebind);
    }
}
