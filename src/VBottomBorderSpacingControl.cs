/*
 * A vertical border spacer whose default height is 12 instead of 11.
 */
using UnityEngine;

public class VBottomBorderSpacingControl : VBorderSpacingControl
{
    public VBottomBorderSpacingControl(int height = 12) : base(height)
    {
    }
}
