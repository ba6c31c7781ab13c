/// <summary>
/// The vertical side a layout or a panel anchor keeps its content to. GameTop and GameBottom are
/// the top and bottom of the game's area, inside the upper and bottom panels.
/// </summary>
public enum VerticalAnchor
{
    Top,
    GameTop,
    Center,
    GameBottom,
    Bottom
}
