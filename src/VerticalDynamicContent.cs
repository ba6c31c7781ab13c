/*
 * Content with a fixed preferred width, 768 by default, and a preferred height of 0.
 */
using UnityEngine;

public class VerticalDynamicContent : FixedSizeDynamicContent
{
    public VerticalDynamicContent(string prefab, int width = 768)
        : base(prefab, new Point(width, 0))
    {
    }
}
