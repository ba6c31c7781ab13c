/// <summary>
/// The border strip along the top of a panel's content, under its caption. With a flexible width
/// it spans the panel; its height is the prefab's.
/// </summary>
public class TopBorderControl : DynamicControl
{
    public TopBorderControl(bool flexibleWidth = true)
        : base("TopBorder")
    {
        IsFlexibleWidth = flexibleWidth;
        // A plain image: nothing in it is bound.
        RequireContextBinding = false;
    }
}
