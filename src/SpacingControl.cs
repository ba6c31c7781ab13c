using UnityEngine;

public class SpacingControl : FixedSizeDynamicContent
{
    /// <summary>
    /// Both sizes default to 0, giving an empty spacer unless sized.
    /// </summary>
    public SpacingControl(int width = 0, int height = 0) : this(new Point(width, height)) {}

    protected SpacingControl(Point size) : base("EmptyControl", size)
    {
        // Holds no bound data, so no context binding is needed.
        RequireContextBinding = false;
    }
}
