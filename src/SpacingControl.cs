using UnityEngine;

public class SpacingControl : FixedSizeDynamicContent
{
    /// <summary>
    /// Both sizes default to 0, giving an empty spacer unless sized.
    /// </summary>
    public SpacingControl(int width = 0, int height = 0) : this(new Point(width, height)) {}

    protected SpacingControl(Point size) : this(size, null)
    {
    }

    /// <summary>
    /// A null or empty prefab gives the plain empty control.
    /// </summary>
    protected SpacingControl(Point size, string prefabName) : base(string.IsNullOrEmpty(prefabName) ? "EmptyControl" : prefabName, size)
    {
        // Holds no bound data, so no context binding is needed.
        RequireContextBinding = false;
    }
}
