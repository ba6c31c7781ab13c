/*
 * Section header in the alliance market list. When the control is built, the item group passed to
 * the constructor selects a localized tab title for Caption.
 */
using Braredex.Vikings.Server.API.Dictionary;

class AllianceMarketSeparatorBlock : DynamicControl
{
	private ItemGroup _itemGroup;

	public AllianceMarketSeparatorBlock(ItemGroup itemGroup)
		: base("AlliancePanel/AllianceMarket/AllianceMarketSeparator")
	{
		_itemGroup = itemGroup;
	}

	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
	public EZData.Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
	public string Caption { get { return CaptionProperty.GetValue(); } set { CaptionProperty.SetValue(value); } }


	protected override void CreateControls()
	{
		base.CreateControls();

		// Each listed group maps to the matching item store tab title. Groups without a case leave
		// Caption at its default value.
		switch (_itemGroup)
		{
			case ItemGroup.Weapon:
				Caption = Language.Items_Store_Dialog.Tab_Military;
				break;
			case ItemGroup.Gift:
				Caption = Language.Items_Store_Dialog.Tab_Bonus;
				break;
			case ItemGroup.Boost:
				Caption = Language.Items_Store_Dialog.Tab_Boost;
				break;
			case ItemGroup.Resource:
				Caption = Language.Items_Store_Dialog.Tab_Resource;
				break;
			case ItemGroup.Jewel:
				Caption = Language.Items_Store_Dialog.Tab_Treasure;
				break;
		}
	}

}
