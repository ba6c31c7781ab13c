/*
 * A dynamic control whose preferred size is whatever the public Size field holds. Size is set in
 * the constructor and can be reassigned later.
 */
using UnityEngine;

public class FixedSizeDynamicContent : DynamicControl
{
    public Point Size;

    public FixedSizeDynamicContent(string prefab, Point size)
        : base(prefab)
    {
        Size = size;
    }

    public override Point PreferableSize
    {
        get
        {
            return Size;
        }
    }
}
