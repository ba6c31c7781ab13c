/*
 * Lets the player reset all hero skills, either by spending an owned reborn item (Use) or by
 * paying its gold price (BuyAndUse). CreateControls fills the bound title, colour-tagged
 * description, icon, owned count and price from the HeroReborn item data. Both actions send
 * ResetSkills for the current city, raise _waitingForUse, and subscribe WaitUseCommandHandler to
 * the server plugin's Waiting event. The first non-None notification clears the flag and detaches
 * the handler, and on End a single Back closes the dialog.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class HeroSetResetSkillsDialogContent : DynamicControl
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
	/// Set when a reset request is sent and cleared by the first non-None Waiting notification;
	/// both actions return early while it is true.
	/// </summary>
	private bool _waitingForUse;

	public HeroSetResetSkillsDialogContent()
			: base ("hero/HeroSets/HeroSetResetSkillsDialogContent")
	{
	}

	public void BuyAndUse ()
	{
		if (_waitingForUse) {
			return;
		}

		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo (ItemType.HeroReborn, false);
		// Money equal to the price passes. On a shortfall the alert offers the bank (Yes) or Back
		// (No); nothing is sent and the flag stays false.
		if (CoreBase.Game.User.Money < itemInfo.RealMoney) {
			// Not enough gold
			PanelManager.OpenAlertDialog (Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
			return;
		}

		_waitingForUse = true;
		// True here and false in Use is the only difference between the two requests.
		CoreBase.Server.Hero.ResetSkills (CoreBase.Game.User.CurrentCityId, true);
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	public void Use ()
	{
		if (_waitingForUse) {
			return;
		}
		
		CoreBase.Server.Hero.ResetSkills (CoreBase.Game.User.CurrentCityId, false);
		SoundManager.Instance.PlaySoundByName ("construction_destruction");
		// In Use the request is sent and the sound played before the flag is raised; the order has
		// no effect, because nothing in Use can run in between.
		_waitingForUse = true;
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	public override void Clean ()
	{
		base.Clean ();

		// Detaching prevents the handler from running after cleanup while a reset is still
		// pending.
		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
	}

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
		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo (ItemType.HeroReborn, false);
		Data.ItemData userItem = DataHelper.GetUserItem (ItemType.HeroReborn);
		SetImage (ImageProperty, itemInfo.IconURL, false);

		Title = Language.SetHero.MyLordRedistributeHeroSkillsNeedResetSkills;
		// Example with the default colours: "[dca563]" + formatted text with the item name
		// inserted as "[ffe49c][b]Name[/b][-]" + "[-]"; each "[-]" closes the latest colour tag.
		ItemDescription = "[" + GetDescriptionColor () + "]" + string.Format (
				Language.SetHero.UseItemResetAllHerosSkillsDedistributeThem,
				("[" + GetDescriptionItemColor () + "][b]" + Language.Items.Name [itemInfo.Id] + "[/b][-]")) + "[-]";

		// No user item is treated as a count of 0, giving hasItem false and a Count ending in "
		// x0".
		int countValue = (userItem == null) ? 0 : userItem.Count;
		hasItem = countValue > 0;
		Count = Language.BuildingInfo.PlayerHas + " x" + Helper.FormatNumberWithSeparator (countValue);
		Price = Helper.FormatNumberWithSeparator (itemInfo.RealMoney);
	}

	private void OpenBankClick ()
	{
		// Back closes the alert before the bank opens.
		PanelManager.Back ();
		PanelManager.OpenBank ();
	}

	private void WaitUseCommandHandler (string message, CommandWaitingType command, int error)
	{
		// None notifications leave the handler attached and the flag set.
		if (command == CommandWaitingType.None) {
			return;
		}

		// Any other status re-enables the buttons and detaches the handler, so it runs once per
		// request.
		_waitingForUse = false;
		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
		if (command != CommandWaitingType.End) {
			return;
		}

		// Only End closes the dialog, with one Back call compared with two in the set-activation
		// dialog.
		PanelManager.Back ();
	}

	#endregion

}
