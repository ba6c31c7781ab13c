using System;

/// <summary>
/// Marks a serialized field that the inspector shows but does not let one edit
/// (UITextureTilingWithPOTCorrection's stored sizes); it does nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : Attribute
{
}
