/*
 * A vertical layout control, flexible in both directions, whose widget pivot follows the chosen
 * vertical anchor.
 */
using UnityEngine;

public class VerticalLayout : DynamicControl
{
    private readonly VerticalAnchor _anchor;

    public VerticalLayout(VerticalAnchor anchor = VerticalAnchor.Center, string prefabName = "LayoutControl") : base(prefabName)
    {
        _layoutType = LayoutType.Vertical;
        _anchor = anchor;
        IsFlexibleWidth = true;
        IsFlexibleHeight = true;
    }

    protected override void CreateControls()
    {
        // The pivot is set before base.CreateControls runs. Top and GameTop share the top pivot
        // and GameBottom and Bottom share the bottom pivot; any other anchor leaves the prefab's
        // pivot unchanged.
        switch (_anchor)
        {
            case VerticalAnchor.Top:
            case VerticalAnchor.GameTop:
                UIWidget.pivot = UIWidget.Pivot.Top;
                break;
            case VerticalAnchor.Center:
                UIWidget.pivot = UIWidget.Pivot.Center;
                break;
            case VerticalAnchor.GameBottom:
            case VerticalAnchor.Bottom:
                UIWidget.pivot = UIWidget.Pivot.Bottom;
                break;
        }
        base.CreateControls();
    }
}
