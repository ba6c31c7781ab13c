/*
 * Empty background panel that adds an optional top border hook and spacing of 17, then a full-mode
 * dignity list resolved from IoC.
 */
using UnityEngine;

public class WonderDignityContent : DynamicControl
{
	public WonderDignityContent() : base("EmptyControlWithBackground") {}

	protected override void CreateControls()
	{
		base.CreateControls();

		this.IsFlexibleWidth = this.IsFlexibleHeight = true;

		this.TopBorder();

		this.AddTopSpacing();

		this.AddChild(IoCSetup.Resolve<DignityListContent>());
	}

	protected virtual void TopBorder() {}

	protected virtual void AddTopSpacing() { this.AddChild(new VBorderSpacingControl(17)); }
}
