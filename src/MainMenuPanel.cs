/// <summary>
/// The main menu ("More" on the bottom panel): the grid of MainMenuBlock, resolved through IoC so
/// that a skin's own block is taken.
/// </summary>
public class MainMenuPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.BottomPanel.Menu;
		AddChild(new TopBorderControl(true));
		var type = IoCSetup.ResolveType<MainMenuBlock>();
		AddChild(type.IsAbstract ? new MainMenuContent() : IoCSetup.Resolve<MainMenuBlock>());
	}
}
