/// <summary>
/// How a DynamicControl lays out its children: not at all, in a row, or in a column.
/// </summary>
public enum LayoutType
{
    None,
    Horizontal,
    Vertical
}
