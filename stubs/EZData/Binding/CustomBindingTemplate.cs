// Stand-in for the EZData data-binding library (its NGUI binding side): a binding of a value of
// type T at Path. _properties holds the property under typeof(T) once Bind has found it; each
// change of its value is passed to ApplyNewValue.
using System;
using System.Collections.Generic;
using EZData;

public class CustomBindingTemplate<T> : NguiBinding
{
    protected readonly Dictionary<Type, Property> _properties = new Dictionary<Type, Property>();

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        var property = context == null ? null : context.FindProperty<T>(Path, this);
        if (property == null)
            return;
        _properties[typeof(T)] = property;
        property.OnChange += OnChange;
    }

    protected override void Unbind()
    {
        base.Unbind();
        foreach (var property in _properties.Values)
        {
            if (property != null)
                property.OnChange -= OnChange;
        }
        _properties.Clear();
    }

    protected override void OnChange()
    {
        base.OnChange();
        Property property;
        if (_properties.TryGetValue(typeof(T), out property) && property != null)
            ApplyNewValue(((Property<T>)property).GetValue());
    }

    protected virtual void ApplyNewValue(T newValue)
    {
    }
}
