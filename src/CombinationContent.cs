/// <summary>The forge's materials tab: the block that combines materials into better ones.</summary>
public class CombinationContent : DynamicControl
{
	public CombinationContent()
		: base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddChild(new TopBorderControl(true));
		var scroll = AddChild<Scroll>();
		scroll.AddChild(IoCSetup.Resolve<CombinationBlock>());
	}
}
