/// <summary>The content of the full-screen unit picture panel: the picture block a skin gives.</summary>
public class UnitFullscreenContent : DynamicControl
{
	private readonly string _skin;

	public UnitFullscreenContent(string skin)
		: base("EmptyControl")
	{
		_skin = skin;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddChild(IoCSetup.Resolve<UnitFullScreenBlock>(_skin));
	}
}
