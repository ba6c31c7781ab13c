/// <summary>
/// Layout control that arranges children horizontally with flexible width. The anchor picks the
/// widget's top pivot (left, center or right), which is set before the base creates its controls.
/// </summary>
public class HorizontalLayout : DynamicControl
{
	public HorizontalLayout(HorizontalAnchor anchor = HorizontalAnchor.Center, string prefab = "LayoutControl")
		: base(prefab)
	{
		_layoutType = LayoutType.Horizontal;
		_anchor = anchor;
		IsFlexibleWidth = true;
	}
	
	protected override void CreateControls()
	{
		switch (_anchor)
		{
		case HorizontalAnchor.Left:
			UIWidget.pivot = UIWidget.Pivot.TopLeft;
			break;
		case HorizontalAnchor.Center:
			UIWidget.pivot = UIWidget.Pivot.Top;
			break;
		case HorizontalAnchor.Right:
			UIWidget.pivot = UIWidget.Pivot.TopRight;
			break;
		}
		base.CreateControls();
	}

	private readonly HorizontalAnchor _anchor;
}
