using UnityEngine;

/// <summary>
/// Helper's members that place NGUI widgets by their pivot. Positions given to them are of the
/// widget's top-left corner; a widget's own position is that of its pivot.
/// </summary>
public static partial class Helper
{
    public static bool IsLeftAnchor(this UIWidget widget)
    {
        var pivot = widget.pivot;
        return pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.BottomLeft;
    }

    public static bool IsRightAnchor(this UIWidget widget)
    {
        var pivot = widget.pivot;
        return pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.BottomRight;
    }

    public static bool IsTopAnchor(UIWidget widget)
    {
        var pivot = widget.pivot;
        return pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.TopRight;
    }

    public static bool IsBottomAnchor(UIWidget widget)
    {
        var pivot = widget.pivot;
        return pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomRight;
    }

    /// <summary>
    /// The offset from the widget's top-left corner to its pivot: x grows to the right, y upwards,
    /// so a centred 100x40 widget gives (50, -20).
    /// </summary>
    public static Vector3 GetWidgetOffset(UIWidget widget)
    {
        var offset = Vector3.zero;
        if (IsRightAnchor(widget))
            offset.x = widget.width;
        else if (!IsLeftAnchor(widget))
            offset.x = widget.width * 0.5f;

        if (IsBottomAnchor(widget))
            offset.y = -widget.height;
        else if (!IsTopAnchor(widget))
            offset.y = -widget.height * 0.5f;
        return offset;
    }

    /// <summary>
    /// The local position that puts the widget's top-left corner at (x, y).
    /// </summary>
    public static Vector3 GetWidgetPosition(int x, int y, UIWidget widget)
    {
        return new Vector3(x, y, 0f) + GetWidgetOffset(widget);
    }
}
