/*
 * A zero-width vertical spacer, 11 units high by default, optionally with its own prefab.
 */
using UnityEngine;

public class VBorderSpacingControl : SpacingControl
{
    public VBorderSpacingControl(int height = 11) : base(0, height)
    {
    }

    public VBorderSpacingControl(int height, string prefabName) : base(new Point(0, height), prefabName)
    {
    }
}
