/*
 * Fixed-size container on the background-and-border template, 566 by 440 by default; subclasses
 * can pass another size.
 */
using UnityEngine;

public class JewelryGetStonesBackground : FixedSizeDynamicContent
{
    public JewelryGetStonesBackground()
        : base("EmptyControlWithBackgroundAndBorder", new Point(566, 440))
    {
    }

    protected JewelryGetStonesBackground(Point p)
        : base("EmptyControlWithBackgroundAndBorder", p)
    {
    }
}
