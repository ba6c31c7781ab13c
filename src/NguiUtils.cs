using UnityEngine;

/// <summary>
/// Small helpers of the NGUI bindings.
/// </summary>
public static class NguiUtils
{
    /// <summary>
    /// A binding's format in the current language: a format that is a key of the language table
    /// (e.g. "id2406") gives its text; any other format is used as it is.
    /// </summary>
    public static string LocalizeFormat(string format)
    {
        if (string.IsNullOrEmpty(format) || Language.listId == null || !Language.listId.ContainsKey(format))
            return format;
        return Language.listId[format];
    }

    /// <summary>
    /// Shows or hides the object.
    /// </summary>
    public static void SetVisible(GameObject target, bool visible)
    {
        if (target != null && target.activeSelf != visible)
            target.SetActive(visible);
    }
}
