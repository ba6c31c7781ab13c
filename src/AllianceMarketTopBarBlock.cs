/// <summary>
/// Top bar of the alliance market that shows the user's balance: substate 1 shows valour points
/// with their label and icon, and any other substate shows loyalty points. CreateControls fills the
/// label, the count, the icon name and the underlined What's this link, then subscribes to
/// AllianceChanged and UserChanged. Both handlers recompute only the count, using the same substate
/// test, and Clean removes both subscriptions before the base cleanup. WhatThisClick plays a click
/// sound and opens AllianceMarketWhatThisPanel with the substate in its panel data.
/// </summary>
internal class AllianceMarketTopBarBlock : DynamicControl
{
	protected int _substate;

	public AllianceMarketTopBarBlock(int substate)
		: base("AlliancePanel/AllianceMarket/AllianceMarketTopBar")
	{
		_substate = substate;
	}

	private readonly EZData.Property<string> _privateLoyaltyLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> LoyaltyLabelProperty { get { return _privateLoyaltyLabelProperty; } }
	public string LoyaltyLabel { get { return LoyaltyLabelProperty.GetValue(); } set { LoyaltyLabelProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateLoyaltyCountProperty = new EZData.Property<string>();
	public EZData.Property<string> LoyaltyCountProperty { get { return _privateLoyaltyCountProperty; } }
	public string LoyaltyCount { get { return LoyaltyCountProperty.GetValue(); } set { LoyaltyCountProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateWhatThisLinkTextProperty = new EZData.Property<string>();
	public EZData.Property<string> WhatThisLinkTextProperty { get { return _privateWhatThisLinkTextProperty; } }
	public string WhatThisLinkText { get { return WhatThisLinkTextProperty.GetValue(); } set { WhatThisLinkTextProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privatePointsIconProperty = new EZData.Property<string>();
	public EZData.Property<string> PointsIconProperty { get { return _privatePointsIconProperty; } }
	public string PointsIcon { get { return PointsIconProperty.GetValue(); } set { PointsIconProperty.SetValue(value); } }


	public void WhatThisClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
		var data = new PanelData();
		data.Set("substate", _substate);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketWhatThisPanel>(), data);
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		CoreBase.Game.UserManager.UserChanged -= UserChangedHandler;

		base.Clean();
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		LoyaltyLabel = string.Format(_substate == 1 ? Language.Common.PointsOfValour : Language.Common.PointsOfLoyalty);
		LoyaltyCount = Helper.ConvertIntNumberToString(_substate == 1
			? CoreBase.Game.User.ValourPoints
			: CoreBase.Game.User.LoyaltyPoints);
		PointsIcon = GetIconName();
		WhatThisLinkText = "[u]" + Language.ClanStore_Dialog.WhatsThis + "[/u]";
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
		CoreBase.Game.UserManager.UserChanged += UserChangedHandler;
	}

	protected virtual string GetIconName()
	{
		return _substate == 1 ? "doblest" : "loyalnost";
	}

	void UserChangedHandler()
	{
		LoyaltyCount =
			Helper.ConvertIntNumberToString(_substate == 1
				? CoreBase.Game.User.ValourPoints
				: CoreBase.Game.User.LoyaltyPoints);
	}

	void AllianceChangedHandler(UpdateTypes v)
	{
		LoyaltyCount =
			Helper.ConvertIntNumberToString(_substate == 1
				? CoreBase.Game.User.ValourPoints
				: CoreBase.Game.User.LoyaltyPoints);
	}

}
