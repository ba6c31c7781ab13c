/// <summary>
/// Static text block for the clan store main menu. After the base control is built, CreateControls
/// puts one long localized explanation of how items enter the clan store and are bought into
/// InfoLabel, which views bind through InfoLabelProperty.
/// </summary>
public class AllianceMarketMainMenuInfoBlock : DynamicControl
{
	public AllianceMarketMainMenuInfoBlock()
		: base("AlliancePanel/AllianceMarket/AllianceMarketMainMenuInfo")
	{
	}

	private readonly EZData.Property<string> _privateInfoLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> InfoLabelProperty { get { return _privateInfoLabelProperty; } }
	public string InfoLabel { get { return InfoLabelProperty.GetValue(); } set { InfoLabelProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		InfoLabel = Language.ClanStore_Dialog.NewItemsAreAddedToTheClanStoreFromTheCatalogueByTheDecisionOf4thAnd5thRankPlayersInExchangeForLoyaltyPoints_OnceAddedThoseItemsMayBePurchasedWithProwessPointsByAllClanMembers;
	}

}
