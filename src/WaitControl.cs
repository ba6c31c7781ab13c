/*
 * A square waiting indicator, 128 units by default, left out of layout and stretched over its
 * parent's rectangle.
 */
using UnityEngine;

public class WaitControl : DynamicControl
{
    public WaitControl() : this(128) { }

    public WaitControl(int size) : base("Common/WaitControl")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        RequireContextBinding = false;
        ExcludeFromLayout = true;
        _size = size;
    }

    private readonly int _size;

    protected override void CreateControls()
    {
        base.CreateControls();

        UITexture ui = Instance.GetComponentInChildren<UITexture>();
        if (!ui)
            return;

        ui.width = _size;
        ui.height = _size;
    }

    protected override void CustomUpdateLayout()
    {
        int x = 0;
        UIWidget parent = Parent.UIWidget;

        // x shifts by the parent's anchor: a full width for right-anchored parents and half for
        // parents that are neither left- nor right-anchored, so a 300-wide centered parent gives
        // -150. A hidden control moves a further 10000 to the right, to 9850 in that example.
        if (parent.IsRightAnchor())
            x -= parent.width;
        else if (!parent.IsLeftAnchor())
            x -= parent.width / 2;

        if (!Visible) 
            x += 10000;

        SetPositionAndRect(x, 0, parent.width, parent.height);
    }
}
