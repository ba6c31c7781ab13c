/// <summary>
/// About the game: its name, version and links. Subclasses lay out the background, the border
/// and the block.
/// </summary>
public class AboutGamePanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Menu_Dialog.AboutGame;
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
		bg.AddChild(new AboutGameBlock());
	}
}
