/*
 * Stretchable background control. Its inner "content" widget stays as wide as the control minus
 * the padding on both sides, recomputed on every rect change.
 */
using UnityEngine;

public class BackgroundControl : DynamicControl
{
	private readonly int _paddings;

	public BackgroundControl() : this(0){}

	public BackgroundControl(int padding, string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "BackgroundControl" : prefabName)
	{
		_paddings = padding;
		IsFlexibleWidth = IsFlexibleHeight = true;
		RequireContextBinding = false;
	}

	public override Transform ContentTransform
	{
		get { return Instance ? Instance.transform.Find("content") : null; }
	}

	protected override void RectChanged()
	{
		base.RectChanged();

		var texture = ContentTransform.GetComponent<UIWidget>();

		// Example: a width of 300 with padding 20 gives a content width of 260.
		texture.width = UIWidget.width - 2 * _paddings;
	}
}
