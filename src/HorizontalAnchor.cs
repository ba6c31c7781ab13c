/// <summary>
/// The horizontal side a layout or a panel anchor keeps its content to.
/// </summary>
public enum HorizontalAnchor
{
    Left,
    Center,
    Right
}
