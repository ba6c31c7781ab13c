/*
 * Lets the player activate a stored hero set, either by spending an owned hero-set item (Use) or
 * by paying its gold price (BuyAndUse). CreateControls fills the bound title, colour-tagged
 * description, icon, owned count and price from the item dictionary and the user's items. Both
 * actions send ActivateSet with the "setId" held in this control's Data, raise _waitingForUse, and
 * subscribe WaitUseCommandHandler to the server plugin's Waiting event. The first non-None
 * notification clears the flag and detaches the handler; on End the handler also switches an open
 * BuildingPanel to tab 1 and calls Back twice.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class HeroSetActivateDialogContent : DynamicControl
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }

	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}

		set
		{
			TitleProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateItemDescriptionProperty = new Property<string>();

	public Property<string> ItemDescriptionProperty { get { return _privateItemDescriptionProperty; } }

	public string ItemDescription
	{
		get
		{
			return ItemDescriptionProperty.GetValue();
		}

		set
		{
			ItemDescriptionProperty.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateImageProperty = new Property<UnityEngine.Texture2D>();

	public Property<UnityEngine.Texture2D> ImageProperty { get { return _privateImageProperty; } }

	public UnityEngine.Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}

		set
		{
			ImageProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateCountProperty = new Property<string>();

	public Property<string> CountProperty { get { return _privateCountProperty; } }

	public string Count
	{
		get
		{
			return CountProperty.GetValue();
		}

		set
		{
			CountProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privatePriceProperty = new Property<string>();

	public Property<string> PriceProperty { get { return _privatePriceProperty; } }

	public string Price
	{
		get
		{
			return PriceProperty.GetValue();
		}

		set
		{
			PriceProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privatehasItemProperty = new Property<bool>();

	public Property<bool> hasItemProperty { get { return _privatehasItemProperty; } }

	public bool hasItem
	{
		get
		{
			return hasItemProperty.GetValue();
		}

		set
		{
			hasItemProperty.SetValue(value);
		}
	}

	#region Methods

	/// <summary>
	/// True from the moment a request is sent until the first non-None Waiting notification; Use
	/// and BuyAndUse both return early while it is set, so only one activation request is pending
	/// at a time.
	/// </summary>
	private bool _waitingForUse;

	public HeroSetActivateDialogContent()
			: base ("hero/HeroSets/HeroSetActivateDialogContent")
	{
	}

	public void BuyAndUse ()
	{
		if (_waitingForUse) {
			return;
		}

		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo (ItemType.HeroSet, false);
		// Equal money is enough, since only strictly less is refused. On a shortfall the alert's
		// Yes goes to the bank and No calls Back; no request is sent and the waiting flag stays
		// false.
		if (CoreBase.Game.User.Money < itemInfo.RealMoney) {
			// Not enough gold
			PanelManager.OpenAlertDialog (Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
			return;
		}

		_waitingForUse = true;
		// BuyAndUse passes true as the last argument and Use passes false; apart from the sound
		// played in Use, that is the only difference between the two requests.
		CoreBase.Server.Hero.ActivateSet (CoreBase.Game.User.CurrentCityId, this.Data.Get<int> ("setId"), true);
		// The handler is attached after the request is sent; it detaches itself once a real status
		// arrives.
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	public void Use ()
	{
		if (_waitingForUse) {
			return;
		}

		CoreBase.Server.Hero.ActivateSet (CoreBase.Game.User.CurrentCityId, this.Data.Get<int> ("setId"), false);
		SoundManager.Instance.PlaySoundByName ("construction_destruction");
		_waitingForUse = true;
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	public override void Clean ()
	{
		base.Clean ();

		// Detaching here stops the handler from running after this control is cleaned while a
		// request is still pending.
		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
	}

	/// <summary>
	/// The hex value becomes a "[rrggbb]" colour tag around the item name in CreateControls;
	/// virtual so a subclass can restyle it.
	/// </summary>
	protected virtual string GetDescriptionItemColor ()
	{
		return "ffe49c";
	}

	protected virtual string GetDescriptionColor ()
	{
		return "dca563";
	}

	protected override void CreateControls ()
	{
		base.CreateControls ();

		// Fill data
		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo (ItemType.HeroSet, false);
		Data.ItemData userItem = DataHelper.GetUserItem (ItemType.HeroSet);
		SetImage (ImageProperty, itemInfo.IconURL, false);

		Title = Language.SetHero.ActivationOfSetHeroCaption_ActualSetWillBeReplaced;
		// Example with the default colours: "[dca563]" + formatted text with the name inserted as
		// "[ffe49c][b]Name[/b][-]" + "[-]"; each "[-]" closes the most recent colour tag.
		ItemDescription = "[" + GetDescriptionColor () + "]" + string.Format (
				Language.SetHero.ActivationOfSetHeroCaption_IfYouHaveItemCanAlwaysActivateSet,
				("[" + GetDescriptionItemColor () + "][b]" + Language.Items.Name [itemInfo.Id] + "[/b][-]")) + "[-]";

		// No user item means none owned, so the count is 0, hasItem is false and Count ends in "
		// x0".
		int countValue = (userItem == null) ? 0 : userItem.Count;
		hasItem = countValue > 0;
		Count = Language.BuildingInfo.PlayerHas + " x" + Helper.FormatNumberWithSeparator (countValue);
		Price = Helper.FormatNumberWithSeparator (itemInfo.RealMoney);
	}

	private void OpenBankClick ()
	{
		// Back closes the alert first so the bank opens in its place.
		PanelManager.Back ();
		PanelManager.OpenBank ();
	}

	private void WaitUseCommandHandler (string message, CommandWaitingType command, int error)
	{
		// None notifications are ignored and the subscription is kept, so the handler keeps
		// waiting for a real status.
		if (command == CommandWaitingType.None) {
			return;
		}

		// Any other status ends the wait, which re-enables both buttons whether or not the request
		// succeeded.
		_waitingForUse = false;
		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
		// Only End goes on to close the dialog.
		if (command != CommandWaitingType.End) {
			return;
		}

		BuildingPanel buildingPanel = PanelManager.Instance.GetPanel<BuildingPanel> ();
		if (buildingPanel != null) {
			buildingPanel.SetTab (1);
		}

		// Back is called twice here, once more than the reset-skills dialog calls it after End.
		PanelManager.Back ();
		PanelManager.Back ();
	}

	#endregion

}
