/// <summary>
/// Centered horizontal layout fixed at 768 wide, keeping the base height.
/// </summary>
public class FlexibleHorizontalLayout : HorizontalLayout
{
    public FlexibleHorizontalLayout() : base(HorizontalAnchor.Center, "LayoutControl")
    {
    }

    public override Point PreferableSize => new Point(768, base.PreferableSize.Y);
}
