/// <summary>The panel where the player changes the hero's look. Subclasses add the border under the caption.</summary>
public class ChangeSkinPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Menu_Dialog.Hero;
		TopBorder();
		AddChild(IoCSetup.Resolve<ChangeSkinContent>());
	}

	protected virtual void TopBorder()
	{
	}
}
