/*
 * Shows a single-line text hint over its target. UpdateData sets the label text and repositions,
 * and both UpdatePosition overloads feed a point, optionally offset, into one routine. That
 * routine sizes the background to the label width plus 30, moves the hint's y to a scrolled list's
 * position, and clamps it inside the parent the same way the craft hint does.
 */
using UnityEngine;

/// <summary>
/// controller for text hint
/// </summary>
public class HintContent : BaseHintContent
{
	public HintContent(int depth, HintTarget model) : base(depth, model, "Common/Hint") {}

	public UILabel Label;

	protected override void CreateControls()
	{
		base.CreateControls();
		HintHelper component = Instance.GetComponent<HintHelper>();
		Label = component.Label;
	}
	
	public override void UpdateData(PanelData data)
	{
		Label.text = data.Get<string>("text");
		// Repositions after the text changes because the background width follows the label width.
		UpdatePosition();
	}

	private void UpdatepositionWithOffset(UnityEngine.Vector3 position)
	{
		Background.width = Label.width + GetBackgroundAdditionalWidth();
		int width = Background.width;
		int num;
		if (Model.CustomParentWidth != -1)
		{
			num = Model.CustomParentWidth;
		}
		else
		{
			num = Parent.UIWidget.width;
		}
		int num2 = width / 2;
		int num3 = num / 2;
		UIListBox componentInChildren = Parent.Instance.transform.GetComponentInChildren<UIListBox>();
		// If the target's y is closer to zero than the list's scroll position, the y is replaced
		// with the negated scroll value.
		if (componentInChildren && Mathf.Abs(position.y) < Mathf.Abs(componentInChildren.ScrollAbsolutePosition))
		{
			position.y = -componentInChildren.ScrollAbsolutePosition;
		}
		if (position.x < -(num3 - num2))
		{
			SetHintPosition(new UnityEngine.Vector3((float)(2 - num3 + num2), position.y));
			SetArrowPosition(new UnityEngine.Vector3(position.x - HintPosition.x, (float)GetArrowYOffset()));
			return;
		}
		if (position.x > num3 - num2)
		{
			SetHintPosition(new UnityEngine.Vector3((float)(num3 - num2), position.y));
			SetArrowPosition(new UnityEngine.Vector3(position.x - HintPosition.x, (float)GetArrowYOffset()));
			return;
		}
		SetHintPosition(position);
		SetArrowPosition(new UnityEngine.Vector3(0f, (float)GetArrowYOffset()));
	}

	public override void UpdatePosition(UnityEngine.Vector3 offset)
	{
		base.UpdatePosition(offset);
		UpdatepositionWithOffset(Model.Position + offset);
	}

	public override void UpdatePosition()
	{
		UpdatepositionWithOffset(Model.Position);
	}

	protected virtual int GetArrowYOffset()
	{
		return -29;
	}

	protected virtual int GetBackgroundAdditionalWidth()
	{
		return 30;
	}
}
