/// <summary>
/// Clan store caption panel: calls the empty TopBorder hook, then adds the IoC-resolved
/// AllianceMarketContent.
/// </summary>
public class AllianceMarketPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();

		Caption = Language.ClanStore_Dialog.Store;
		TopBorder();

		AddChild<AllianceMarketContent>(IoCSetup.Resolve<AllianceMarketContent>());
	}

	protected virtual void TopBorder()
	{
	}
}
