using System;

/// <summary>
/// Marks a field the inspector shows but does not let the user edit.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : Attribute
{
}
