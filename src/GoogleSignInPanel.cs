/// <summary>
/// Google Play Games: whether the player is signed in, and the button that signs in. Subclasses
/// add the border and the spacing.
/// </summary>
public class GoogleSignInPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.GooglePlay_Dialog.WinName;
		AddTopBorder();
		var bg = AddChild(new BackgroundControl());
		AddTopSpacing(bg);
		bg.AddChild(new GoogleSignInContent());
	}

	protected virtual void AddTopBorder()
	{
	}

	protected virtual void AddTopSpacing(DynamicControl bg)
	{
	}
}
