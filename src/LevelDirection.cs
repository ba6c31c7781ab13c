/// <summary>
/// The side of a building's view its level label is drawn on.
/// </summary>
public enum LevelDirection
{
    left,
    middle,
    right
}
