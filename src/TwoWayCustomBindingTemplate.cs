/*
 * Adds a polling path back into the bound property. Each Update compares GetValue to the last
 * value and, when it differs, writes the new value into the property.
 */
using System.Collections.Generic;

using EZData;

public class TwoWayCustomBindingTemplate<T> : CustomBindingTemplate<T>
{
    protected T _lastValue;
    protected bool _ignoreChanges;
    private static readonly EqualityComparer<T> _comparer = EqualityComparer<T>.Default;

    public virtual T GetValue() { return default(T); }

    public virtual void Update()
    {
        var newValue = GetValue();
        // _lastValue starts as default(T), so an unchanged default value is never pushed.
        if (_comparer.Equals(newValue, _lastValue)) return;

        _lastValue = newValue;

        // The flag suppresses the OnChange echo caused by the write. SetValue then calls
        // base.OnChange once itself.
        _ignoreChanges = true;
        SetValue(_lastValue);
        _ignoreChanges = false;
    }

    protected override void OnChange()
    {
        if (_ignoreChanges) return;
        base.OnChange();
    }

    protected virtual void SetValue(T newValue)
    {
        if (_properties[typeof(T)] == null) return;

        ((Property<T>)_properties[typeof(T)]).SetValue(newValue);
        base.OnChange();
    }
}
