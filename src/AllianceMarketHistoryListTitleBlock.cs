/*
 * Header row for the alliance market history list: it has no data of its own and only fills four
 * column titles with localized text. Its four string labels and one integer height each pair a
 * private EZData.Property, exposed for binding, with a plain accessor that reads and writes
 * through it. CreateControls runs base.CreateControls first and then sets the titles once; nothing
 * here changes them afterwards.
 */
using System;

public class AllianceMarketHistoryListTitleBlock : DynamicControl
{
	public AllianceMarketHistoryListTitleBlock()
		: base("AlliancePanel/AllianceMarket/AllianceMarketHistoryTitle")
	{

	}

	private readonly EZData.Property<string> _privateDateLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> DateLabelProperty { get { return _privateDateLabelProperty; } }
	public string DateLabel { get { return DateLabelProperty.GetValue(); } set { DateLabelProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateUserNameLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> UserNameLabelProperty { get { return _privateUserNameLabelProperty; } }
	public string UserNameLabel { get { return UserNameLabelProperty.GetValue(); } set { UserNameLabelProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateItemLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> ItemLabelProperty { get { return _privateItemLabelProperty; } }
	public string ItemLabel { get { return ItemLabelProperty.GetValue(); } set { ItemLabelProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privatePriceLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> PriceLabelProperty { get { return _privatePriceLabelProperty; } }
	public string PriceLabel { get { return PriceLabelProperty.GetValue(); } set { PriceLabelProperty.SetValue(value); } }

	private readonly EZData.Property<int> _privateBackgroundHeightProperty = new EZData.Property<int>();
	public EZData.Property<int> BackgroundHeightProperty { get { return _privateBackgroundHeightProperty; } }
	public int BackgroundHeight { get { return BackgroundHeightProperty.GetValue(); } set { BackgroundHeightProperty.SetValue(value); } }


	protected override void CreateControls()
	{
		base.CreateControls();

		// The third column sits above the item cell of each history row, but its title comes from
		// the Action text, not from an item title.
		DateLabel = Language.ClanStore_Dialog.Date;
		UserNameLabel = Language.ClanStore_Dialog.PlayerName;
		ItemLabel = Language.ClanStore_Dialog.Action;
		PriceLabel = Language.ClanStore_Dialog.Cost;
	}

}
