
/// <summary>
/// Lays out a flexible tab page with a top spacer, a scroll holding the create-in-another-kingdom
/// alliance control, and a bottom spacer. Both spacers are 15 units and sit in virtual methods, so
/// subclasses can change them.
/// </summary>
public class CreateAllianceAnotherKingdomTabControl : DynamicControl
{
	public CreateAllianceAnotherKingdomTabControl(string prefab = "EmptyControlWithBackground") : base(prefab)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		AddTopBorder();
		Scroll scroll = this.AddChild<Scroll>();
		scroll.AddChild<AllianceCreateInAnotherKingdomControl>();
		AddBottomSpacing();
	}

	protected virtual void AddTopBorder()
	{
		this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
	}

	protected virtual void AddBottomSpacing()
	{
		this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
	}
}
