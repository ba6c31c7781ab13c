/// <summary>The content of MoreBookmarksDialog: the item that opens more bookmark slots.</summary>
public class MoreBookmarksContent : DynamicControl
{
	public MoreBookmarksContent()
		: base("EmptyControl")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = true;
		var bg = AddChild(new AlertBackgroundControl(19));
		bg.AddChild(IoCSetup.Resolve<BookmarksMoreItemsBlock>());
		bg.AddChild(new VBottomBorderSpacingControl(12));
	}
}
