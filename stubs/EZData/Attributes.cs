// Stand-in for the EZData data-binding library: the markers a model puts on what its screens
// bind to. The bindings find members by name, so the markers carry no behaviour.
using System;

namespace EZData
{
    /// <summary>Marks a Property that a screen binds to.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DataPropertyAttribute : Attribute
    {
    }

    /// <summary>Marks a method that a screen calls as a command.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class DataFuncAttribute : Attribute
    {
    }

    /// <summary>Marks a value accessor that a screen binds to.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValueAttribute : Attribute
    {
    }

    /// <summary>Marks a method that a screen calls as a command.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ValueCommandAttribute : Attribute
    {
    }
}
