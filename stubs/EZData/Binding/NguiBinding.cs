// Stand-in for the EZData data-binding library (its NGUI binding side): NguiBinding, a binding
// with one Path, and the helpers that read text and numbers from the properties found there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EZData;
using EZDataBinding;

public class NguiBinding : NguiBaseBinding
{
    public string Path;

    public override IList<string> ReferencedPaths
    {
        get { return new List<string> { Path }; }
    }

    /// <summary>Puts the property at the path, whatever its value type, under that type.</summary>
    protected void FillTextProperties(Dictionary<Type, Property> properties, string path)
    {
        var property = FindAny(path);
        if (property != null)
            properties[property.ValueType] = property;
    }

    /// <summary>Puts the property at the path under its value type when that is a number type.</summary>
    protected void FillNumericProperties(Dictionary<Type, Property> properties, string path)
    {
        var property = FindAny(path);
        if (property != null && Binder.IsNumeric(property.ValueType))
            properties[property.ValueType] = property;
    }

    /// <summary>The first property's value as text; "" when there is none or it is null.</summary>
    protected string GetTextValue(Dictionary<Type, Property> properties)
    {
        var property = properties.Values.FirstOrDefault(p => p != null);
        if (property == null)
            return string.Empty;
        var value = property.GetBoxedValue();
        return value == null ? string.Empty : value.ToString();
    }

    /// <summary>Writes the text into the first property that can take it as its value type.</summary>
    protected void SetTextValue(Dictionary<Type, Property> properties, string text)
    {
        foreach (var property in properties.Values)
        {
            object value;
            if (property != null && Binder.TryConvert(text, property.ValueType, out value))
            {
                property.SetBoxedValue(value);
                return;
            }
        }
    }

    /// <summary>The first property's value as a number; 0 when there is none.</summary>
    protected double GetNumericValue(Dictionary<Type, Property> properties)
    {
        var property = properties.Values.FirstOrDefault(p => p != null);
        if (property == null)
            return 0;
        return Convert.ToDouble(property.GetBoxedValue(), CultureInfo.InvariantCulture);
    }

    /// <summary>Writes the number into every property, in its value type.</summary>
    protected void SetNumericValue(Dictionary<Type, Property> properties, double value)
    {
        foreach (var property in properties.Values.Where(p => p != null).ToList())
            property.SetBoxedValue(Convert.ChangeType(value, property.ValueType, CultureInfo.InvariantCulture));
    }

    private Property FindAny(string path)
    {
        var context = GetContext(path);
        return context == null ? null : context.FindProperty(path, this);
    }
}
