/*
 * Dialog content for renaming the current city. Its values reach the view through EZData
 * properties. CreateControls fills the labels, the rename item icon and description, the owned
 * item count and the gold price, and prefills the input with the current name. Use and BuyAndUse
 * both trim the input, collapse repeated spaces and check it with CorrectName. They send a rename
 * request and subscribe WaitUseCommandHandler to Server.BasePlugin.Waiting. That handler clears
 * the pending flag, unsubscribes, and closes the panel once the command ends. BuyAndUse also
 * compares the user's gold with the item price and offers the bank when it is short.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;
using System;

public class ChangeTownNameBlock : DynamicControl
{
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}
	public Texture2D Image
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
	public Property<string> CountProperty
	{
		get
		{
			return _privateCountProperty;
		}
	}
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
	private readonly Property<string> _privateTownNameLabelProperty = new Property<string>();
	public Property<string> TownNameLabelProperty
	{
		get
		{
			return _privateTownNameLabelProperty;
		}
	}
	public string TownNameLabel
	{
		get
		{
			return TownNameLabelProperty.GetValue();
		}
		set
		{
			TownNameLabelProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateTownNameMaxCharsLabelProperty = new Property<string>();
	public Property<string> TownNameMaxCharsLabelProperty
	{
		get
		{
			return _privateTownNameMaxCharsLabelProperty;
		}
	}
	public string TownNameMaxCharsLabel
	{
		get
		{
			return TownNameMaxCharsLabelProperty.GetValue();
		}
		set
		{
			TownNameMaxCharsLabelProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateTownNameInputProperty = new Property<string>();
	public Property<string> TownNameInputProperty
	{
		get
		{
			return _privateTownNameInputProperty;
		}
	}
	public string TownNameInput
	{
		get
		{
			return TownNameInputProperty.GetValue();
		}
		set
		{
			TownNameInputProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();
	public Property<string> BuyAndUseButtonTextProperty
	{
		get
		{
			return _privateBuyAndUseButtonTextProperty;
		}
	}
	public string BuyAndUseButtonText
	{
		get
		{
			return BuyAndUseButtonTextProperty.GetValue();
		}
		set
		{
			BuyAndUseButtonTextProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();
	public Property<string> UseButtonTextProperty
	{
		get
		{
			return _privateUseButtonTextProperty;
		}
	}
	public string UseButtonText
	{
		get
		{
			return UseButtonTextProperty.GetValue();
		}
		set
		{
			UseButtonTextProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privatePriceProperty = new Property<int>();
	public Property<int> PriceProperty
	{
		get
		{
			return _privatePriceProperty;
		}
	}
	public int Price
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
	private readonly Property<string> _privateRenameTownItemDescriptionProperty = new Property<string>();
	public Property<string> RenameTownItemDescriptionProperty
	{
		get
		{
			return _privateRenameTownItemDescriptionProperty;
		}
	}
	public string RenameTownItemDescription
	{
		get
		{
			return RenameTownItemDescriptionProperty.GetValue();
		}
		set
		{
			RenameTownItemDescriptionProperty.SetValue(value);
		}
	}
	/// <summary>
	/// True when the user holds at least one rename item, set once in CreateControls from the
	/// user's item count.
	/// </summary>
	private readonly Property<bool> _privatehasItemProperty = new Property<bool>();
	public Property<bool> hasItemProperty
	{
		get
		{
			return _privatehasItemProperty;
		}
	}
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

	/// <summary>
	/// Set when a rename request is sent and cleared by WaitUseCommandHandler on any command other
	/// than Start; while it is set, Use and BuyAndUse return without sending another request.
	/// </summary>
	protected bool _waitingForUse;

	public ChangeTownNameBlock() : base("BuildingsPanel/Castle/ChangeTownNameDialog") { }

	/// <summary>
	/// Checks the name, then the pending flag, then the gold balance, in that order, and sends the
	/// rename with its third argument true.
	/// </summary>
	public void BuyAndUse()
	{
		var trimInput = Helper.stripMultipleSpaces(TownNameInput.Trim());
		if (!CorrectName(trimInput))
		{
			return;
		}

		if (_waitingForUse)
		{
			return;
		}

		var renameItem = DataHelper.GetItemInfo(ItemType.RENAME_SERVER_CITY);

		// For example, with 50 gold and a price of 100, a billing trigger is recorded with the
		// item id, and a Yes/No alert asks whether to go to the bank instead of renaming.
		if (CoreBase.Game.User.Money < renameItem.RealMoney)
		{
			BillingStatistics.SetTriggerType(Braredex.Vikings.Server.API.TriggerType.BuyItem, renameItem.Id.ToString());
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
			return;
		}

		// The flag is set before the request goes out, so a second click during the wait returns
		// early.
		_waitingForUse = true;
		CoreBase.Server.City.Rename(CoreBase.Game.User.CurrentCityId, trimInput, true);
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	/// <summary>
	/// Same validation as BuyAndUse but with no gold check; sends the rename with its third
	/// argument false and plays a construction sound.
	/// </summary>
	public void Use()
	{
		var trimInput = Helper.stripMultipleSpaces(TownNameInput.Trim());
		if (!CorrectName(trimInput))
		{
			return;
		}

		if (_waitingForUse)
		{
			return;
		}

		CoreBase.Server.City.Rename(CoreBase.Game.User.CurrentCityId, trimInput, false);
		SoundManager.Instance.PlaySoundByName("construction_destruction");
		_waitingForUse = true;
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	#region Private methods

	protected override void CreateControls()
	{
		base.CreateControls();
		var item = DataHelper.GetItemInfo(ItemType.RENAME_SERVER_CITY);
		// The user item is null when none is held, so the count falls back to 0 and hasItem
		// becomes false.
		var userNameItem = DataHelper.GetUserItem(ItemType.RENAME_SERVER_CITY);
		SetImage(ImageProperty, item.IconURL, false);
		// The sentence is wrapped in a color tag closed by [-], and the localized item name is
		// inserted in bold with a second color.
		RenameTownItemDescription = "[461e1a]" + string.Format(Language.Stronghold_Dialog.WithHelpOfItemNYouAtAnyTimeCanChangeNameOfYourCity, "[6b3005][b]" + Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
		var itemCount = userNameItem != null ? userNameItem.Count : 0;
		hasItem = itemCount > 0;
		Count = ItemCountFormat(itemCount);
		Price = item.RealMoney;
		TownNameLabel = Language.Stronghold_Dialog.NameOfCity;
		TownNameMaxCharsLabel = Language.Stronghold_Dialog.EnterNewNameOfCityUpTo20Symbols;
		// Prefilling the current name means an unchanged submit is caught by the first check in
		// CorrectName.
		TownNameInput = CoreBase.Game.User.CurrentCity.Name;
		BuyAndUseButtonText = Language.Common.BuyAndApply;
		UseButtonText = Language.Common.Apply;
	}

	/// <summary>
	/// Back closes the alert before the bank panel is opened.
	/// </summary>
	public void OpenBankClick()
	{
		PanelManager.Back();
		PanelManager.OpenBank(-1, false);
	}

	/// <summary>
	/// For example, 1500 items give PlayerHas followed by " x" and 1500 formatted with a thousands
	/// separator; subclasses can override the text.
	/// </summary>
	protected virtual string ItemCountFormat(int count)
	{
		return Language.BuildingInfo.PlayerHas + " x" + Helper.FormatNumberWithSeparator(count);
	}

	/// <summary>
	/// Unsubscribes on the first event of any kind, then clears the flag and calls Use only if that
	/// event is End.
	/// </summary>
	private void WaitBuyCommandHandler(string message, CommandWaitingType command, int error)
	{
		Server.BasePlugin.Waiting -= WaitBuyCommandHandler;
		if (command != CommandWaitingType.End)
		{
			return;
		}
		_waitingForUse = false;
		Use();
	}

	/// <summary>
	/// Start events are ignored. Any later event clears the flag and unsubscribes, but only End
	/// closes the dialog through PanelManager.Back.
	/// </summary>
	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		if (command == CommandWaitingType.Start)
		{
			return;
		}
		_waitingForUse = false;
		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
		if (command != CommandWaitingType.End)
		{
			return;
		}
		PanelManager.Back();
	}

	/// <summary>
	/// Rejects, in this order, a name equal to the current city name, an empty name, and a length
	/// outside 3 to 20. Each rejection opens an alert and returns false. A 2-character name and a
	/// 21-character name both get the same "at least 3 symbols" message.
	/// </summary>
	private bool CorrectName(string input)
	{
		var trimInput = input.Trim();

		if (trimInput.Equals(CoreBase.Game.User.CurrentCity.Name))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChangesToNameOfCity, PanelManager.Back, Language.Common.Close);
			return false;
		}

		if (string.IsNullOrEmpty(trimInput))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.EnterNewNameOfCity, PanelManager.Back, Language.Common.Close);
			return false;
		}

		if (trimInput.Length < 3 || trimInput.Length > 20)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back, Language.Common.Close);
			return false;
		}

		return true;
	}
	#endregion
}
