/// <summary>
/// Captioned clan purchase history panel holding one IoC-resolved AllianceMarketHistoryContent.
/// </summary>
public class AllianceMarketHistoryPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();

		Caption = Language.ClanStore_Dialog.ClanPurchaseHistory;

		AddChild<AllianceMarketHistoryContent>(IoCSetup.Resolve<AllianceMarketHistoryContent>());
	}
}
