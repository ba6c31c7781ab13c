
/// <summary>
/// Builds the create-alliance tab with spacing, a scroll, bottom spacing and, last, a confirm
/// block. The menu control resolved from the container goes into the scroll and is also handed to
/// the confirm block, so both use the same instance.
/// </summary>
public class CreateAllianceTabControl : DynamicControl
{
	public CreateAllianceTabControl() : base("EmptyControlWithBackgroundAndSpace")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		TopBorder();
		AddTopSpacing();
		Scroll scroll = this.AddChild<Scroll>();
		AddBottomSpacing();
		var control = IoCSetup.Resolve<CreateAllianceMenuControl>();
		scroll.AddChild<CreateAllianceMenuControl>(control);
		var confirmBlock = new CreateAllianceConfirmBlock();
		confirmBlock.SetMenuControl(control);
		this.AddChild<CreateAllianceConfirmBlock>(confirmBlock);
	}

	protected virtual void AddTopSpacing()
	{
		this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
	}

	protected virtual void AddBottomSpacing()
	{
		this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
	}

	/// <summary>
	/// Empty here, so by default nothing precedes the top spacing; subclasses can override it to
	/// add content.
	/// </summary>
	protected virtual void TopBorder()
	{
	}
}
