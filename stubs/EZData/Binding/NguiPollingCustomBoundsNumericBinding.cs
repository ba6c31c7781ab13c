// Stand-in for the EZData data-binding library (its NGUI binding side): a two-way binding of a
// number at Path. A change of the property goes to the view through ApplyNewValue and SetValue;
// the view is polled each frame (GetValue) and a value the player changed is written back.
using System;
using System.Collections.Generic;
using EZData;

public class NguiPollingCustomBoundsNumericBinding : NguiBinding
{
    private readonly Dictionary<Type, Property> _valueProperties = new Dictionary<Type, Property>();
    private double _lastValue;

    protected override void Bind()
    {
        base.Bind();
        FillNumericProperties(_valueProperties, Path);
        foreach (var property in _valueProperties.Values)
            property.OnChange += OnChange;
    }

    protected override void Unbind()
    {
        base.Unbind();
        foreach (var property in _valueProperties.Values)
            property.OnChange -= OnChange;
        _valueProperties.Clear();
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_valueProperties.Count > 0)
            ApplyNewValue(GetNumericValue(_valueProperties));
    }

    protected virtual void ApplyNewValue(double val)
    {
        _lastValue = val;
        SetValue(val);
    }

    /// <summary>The view's value.</summary>
    protected virtual double GetValue()
    {
        return 0;
    }

    /// <summary>Shows the value in the view.</summary>
    protected virtual void SetValue(double val)
    {
    }

    private void Update()
    {
        if (_valueProperties.Count == 0)
            return;
        var value = GetValue();
        if (value == _lastValue)
            return;
        _lastValue = value;
        SetNumericValue(_valueProperties, value);
    }
}
