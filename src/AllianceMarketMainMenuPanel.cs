/// <summary>
/// Clan store caption panel: calls the empty TopBorder hook, then adds IoC-resolved menu content,
/// passing it true.
/// </summary>
public class AllianceMarketMainMenuPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();

		Caption = Language.ClanStore_Dialog.ClanStore;

		TopBorder();

		AddChild<AllianceMarketMainMenuPanelContent>(IoCSetup.Resolve<AllianceMarketMainMenuPanelContent>(true));
	}

	protected virtual void TopBorder()
	{
	}
}
