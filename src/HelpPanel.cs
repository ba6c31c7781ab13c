/// <summary>
/// Help: the links to the game's help pages, its support and its community, over a background a
/// skin may give. Subclasses lay out the background, the border and the block.
/// </summary>
public class HelpPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Menu_Dialog.Help;
		AddTopBorder();
		var bg = CreateBackground();
		AddInfoBlock(bg);
	}

	protected virtual DynamicControl CreateBackground()
	{
		return AddChild(new BackgroundControl());
	}

	protected virtual void AddTopBorder()
	{
	}

	protected virtual void AddInfoBlock(DynamicControl bg)
	{
		bg.AddChild(new HelpBlock());
	}
}
