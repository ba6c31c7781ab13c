/// <summary>
/// Info header of the market history view. It binds five localized strings to its prefab: an
/// explanation of what the section lists, labels for items added to and purchased from the store,
/// and labels for loyalty and valour points. Each string is held in an EZData property that is
/// exposed twice, as the property object for binding and as a plain string accessor that gets and
/// sets its value. The texts are assigned in CreateControls after base.CreateControls has run.
/// </summary>
internal class AllianceMarketHistoryInfoBlock : DynamicControl
{
	private int _substate;

	private readonly EZData.Property<string> _privateInfoLabelProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateItemToMarketLabelProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateItemFromMarketLabelProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLoyaltyPointsLabelProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateValourPointsLabelProperty = new EZData.Property<string>();

	public AllianceMarketHistoryInfoBlock()
		: base("AlliancePanel/AllianceMarket/AllianceMarketHistoryInfo")
	{
	}

	public EZData.Property<string> InfoLabelProperty
	{
		get
		{
			return _privateInfoLabelProperty;
		}
	}

	public string InfoLabel
	{
		get
		{
			return InfoLabelProperty.GetValue();
		}
		set
		{
			InfoLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ItemToMarketLabelProperty
	{
		get
		{
			return _privateItemToMarketLabelProperty;
		}
	}

	public string ItemToMarketLabel
	{
		get
		{
			return ItemToMarketLabelProperty.GetValue();
		}
		set
		{
			ItemToMarketLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ItemFromMarketLabelProperty
	{
		get
		{
			return _privateItemFromMarketLabelProperty;
		}
	}

	public string ItemFromMarketLabel
	{
		get
		{
			return ItemFromMarketLabelProperty.GetValue();
		}
		set
		{
			ItemFromMarketLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LoyaltyPointsLabelProperty
	{
		get
		{
			return _privateLoyaltyPointsLabelProperty;
		}
	}

	public string LoyaltyPointsLabel
	{
		get
		{
			return LoyaltyPointsLabelProperty.GetValue();
		}
		set
		{
			LoyaltyPointsLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ValourPointsLabelProperty
	{
		get
		{
			return _privateValourPointsLabelProperty;
		}
	}

	public string ValourPointsLabel
	{
		get
		{
			return ValourPointsLabelProperty.GetValue();
		}
		set
		{
			ValourPointsLabelProperty.SetValue(value);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		InfoLabel = Language.ClanStore_Dialog.ThisSectionDisplaysItemsProcuredForTheClanStoreAsWellAsItemsPurchasedByJarls;
		ItemToMarketLabel = Language.ClanStore_Dialog.ItemAddedToStore;
		ItemFromMarketLabel = Language.ClanStore_Dialog.ItemPurchasedFromStore;
		LoyaltyPointsLabel = Language.Common.PointsOfLoyalty;
		ValourPointsLabel = Language.Common.PointsOfValour;
	}
}
