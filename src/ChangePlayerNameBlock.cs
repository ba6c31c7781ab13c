/*
 * Holds the bindable data and handlers for the rename view: labels, input text, item count, price
 * and Facebook fields, plus the code that validates and submits a new player name. CreateControls
 * fills these from the rename item's dictionary entry, from the user's stock of that item and,
 * when Facebook is logged in and linked, from the Facebook name. Use and BuyAndUse normalise the
 * input, validate it with CorrectName, skip while a request is pending, and send ChangeName;
 * BuyAndUse first compares the user's money with the item price. Each send raises _waitingForUse
 * and subscribes WaitUseCommandHandler, which clears both and goes back when the command ends.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

public class ChangePlayerNameBlock : DynamicControl
{
	/// <summary>
	/// Set while a rename request awaits its result; it blocks repeat sends from Use and BuyAndUse
	/// until WaitUseCommandHandler sees a non-None command.
	/// </summary>
	protected bool _waitingForUse;
	/// <summary>
	/// Facebook name after the 20-character cut in CreateControls; it stays null unless Facebook is
	/// logged in and linked, and CopyBtnClick treats that as having no name to copy.
	/// </summary>
	private string _normalFBName;
	/// <summary>
	/// Picks the prefab with Facebook fields only when the SDK reports a login and the account is
	/// linked, the same test CreateControls uses before filling those fields.
	/// </summary>
	public ChangePlayerNameBlock() : base(Facebook.Unity.FB.IsLoggedIn && CoreBase.Game.SocialManager.IsFacebookLinked ? "ChangePlayerName/ChangePlayerNameFacebook" : "ChangePlayerName/ChangePlayerName") {}

	private readonly Property<string> _privatePlayerNameMaxCharsLabelProperty = new Property<string>();
	public Property<string> PlayerNameMaxCharsLabelProperty
	{
		get
		{
			return this._privatePlayerNameMaxCharsLabelProperty;
		}
	}

	public string PlayerNameMaxCharsLabel
	{
		get
		{
			return this.PlayerNameMaxCharsLabelProperty.GetValue();
		}

		set
		{
			this.PlayerNameMaxCharsLabelProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privatePlayerNameLabelProperty = new Property<string>();
	public Property<string> PlayerNameLabelProperty
	{
		get
		{
			return this._privatePlayerNameLabelProperty;
		}
	}

	public string PlayerNameLabel
	{
		get
		{
			return this.PlayerNameLabelProperty.GetValue();
		}

		set
		{
			this.PlayerNameLabelProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privatePlayerNameInputProperty = new Property<string>();
	public Property<string> PlayerNameInputProperty
	{
		get
		{
			return this._privatePlayerNameInputProperty;
		}
	}

	public string PlayerNameInput
	{
		get
		{
			return this.PlayerNameInputProperty.GetValue();
		}

		set
		{
			this.PlayerNameInputProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privatePlayerFBNameLabelProperty = new Property<string>();
	public Property<string> PlayerFBNameLabelProperty
	{
		get
		{
			return this._privatePlayerFBNameLabelProperty;
		}
	}

	public string PlayerFBNameLabel
	{
		get
		{
			return this.PlayerFBNameLabelProperty.GetValue();
		}

		set
		{
			this.PlayerFBNameLabelProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privatePlayerFBNameProperty = new Property<string>();
	public Property<string> PlayerFBNameProperty
	{
		get
		{
			return this._privatePlayerFBNameProperty;
		}
	}

	public string PlayerFBName
	{
		get
		{
			return this.PlayerFBNameProperty.GetValue();
		}

		set
		{
			this.PlayerFBNameProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateCopyBtnLabelProperty = new Property<string>();
	public Property<string> CopyBtnLabelProperty
	{
		get
		{
			return this._privateCopyBtnLabelProperty;
		}
	}

	public string CopyBtnLabel
	{
		get
		{
			return this.CopyBtnLabelProperty.GetValue();
		}

		set
		{
			this.CopyBtnLabelProperty.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateImageProperty = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public UnityEngine.Texture2D Image
	{
		get
		{
			return this.ImageProperty.GetValue();
		}

		set
		{
			this.ImageProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateCountProperty = new Property<string>();
	public Property<string> CountProperty
	{
		get
		{
			return this._privateCountProperty;
		}
	}

	public string Count
	{
		get
		{
			return this.CountProperty.GetValue();
		}

		set
		{
			this.CountProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();
	public Property<string> BuyAndUseButtonTextProperty
	{
		get
		{
			return this._privateBuyAndUseButtonTextProperty;
		}
	}

	public string BuyAndUseButtonText
	{
		get
		{
			return this.BuyAndUseButtonTextProperty.GetValue();
		}

		set
		{
			this.BuyAndUseButtonTextProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();
	public Property<string> UseButtonTextProperty
	{
		get
		{
			return this._privateUseButtonTextProperty;
		}
	}

	public string UseButtonText
	{
		get
		{
			return this.UseButtonTextProperty.GetValue();
		}

		set
		{
			this.UseButtonTextProperty.SetValue(value);
		}
	}

	private readonly Property<int> _privatePriceProperty = new Property<int>();
	public Property<int> PriceProperty
	{
		get
		{
			return this._privatePriceProperty;
		}
	}

	public int Price
	{
		get
		{
			return this.PriceProperty.GetValue();
		}

		set
		{
			this.PriceProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateRenamePlayerItemDescriptionProperty = new Property<string>();
	public Property<string> RenamePlayerItemDescriptionProperty
	{
		get
		{
			return this._privateRenamePlayerItemDescriptionProperty;
		}
	}

	public string RenamePlayerItemDescription
	{
		get
		{
			return this.RenamePlayerItemDescriptionProperty.GetValue();
		}

		set
		{
			this.RenamePlayerItemDescriptionProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privatehasItemProperty = new Property<bool>();
	public Property<bool> hasItemProperty
	{
		get
		{
			return this._privatehasItemProperty;
		}
	}

	public bool hasItem
	{
		get
		{
			return this.hasItemProperty.GetValue();
		}

		set
		{
			this.hasItemProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privateFBConnectedProperty = new Property<bool>();
	public Property<bool> FBConnectedProperty
	{
		get
		{
			return this._privateFBConnectedProperty;
		}
	}

	public bool FBConnected
	{
		get
		{
			return this.FBConnectedProperty.GetValue();
		}

		set
		{
			this.FBConnectedProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Yes action of the not-enough-gold alert: calls PanelManager.Back, records the billing
	/// trigger, sends the deposit event and opens the bank.
	/// </summary>
	public void OpenBankClick()
	{
		PanelManager.Back();
		BillingStatistics.SetTriggerType(Braredex.Vikings.Server.API.TriggerType.ToBuildProductionLimit);
		BillingStatistics.DepositTriggerEvent();
		PanelManager.OpenBank();
	}

	/// <summary>
	/// Copies the displayed Facebook name into the input; with no Facebook name it clears the input
	/// instead.
	/// </summary>
	public void CopyBtnClick()
	{
		PlayerNameInput = !string.IsNullOrEmpty(_normalFBName) ? PlayerFBName : string.Empty;
	}
	
	/// <summary>
	/// The input is trimmed and passed through Helper.stripMultipleSpaces before validation.
	/// CorrectName runs before the pending check, so it can show an alert even while a request is
	/// pending, and the gold check runs only after both pass.
	/// </summary>
	public void BuyAndUse()
	{
		string newName = Helper.stripMultipleSpaces(PlayerNameInput.Trim());
		if (!CorrectName(newName)) return;
		if (_waitingForUse) return;

		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo(ItemType.RenameAvatar);
		// Money below RealMoney opens an alert offering the bank; an equal amount passes, because
		// the test is strictly less-than.
		if (CoreBase.Game.User.Money < itemInfo.RealMoney)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
			return;
		}

		_waitingForUse = true;
		CoreBase.Server.User.ChangeName(newName, true);
		BasePlugin.Waiting += WaitUseCommandHandler;
	}

	/// <summary>
	/// Same steps as BuyAndUse without the gold check; ChangeName gets false instead of true, and a
	/// sound plays after the request is sent.
	/// </summary>
	public void Use()
	{
		string newName = Helper.stripMultipleSpaces(PlayerNameInput.Trim());
		if (!CorrectName(newName)) return;
		if (_waitingForUse) return;

		CoreBase.Server.User.ChangeName(newName, false);
		SoundManager.Instance.PlaySoundByName("construction_destruction", string.Empty);
		_waitingForUse = true;
		BasePlugin.Waiting += WaitUseCommandHandler;
	}

	/// <summary>
	/// Checks run in order and stop at the first failure, each with its own alert: same as the
	/// current name (an ordinal, case-sensitive comparison, so "bob" for "Bob" passes), empty, then
	/// a length outside 3 to 20 inclusive. Example: "Al" has length 2 and fails, while a
	/// 20-character name passes.
	/// </summary>
	private bool CorrectName(string input)
	{
		if (CoreBase.Game.User.Name.Equals(input))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChangesToNameOfPlayer, PanelManager.Back, Language.Common.Close, null, null, false);
			return false;
		}
		if(string.IsNullOrEmpty(input))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterNewNameOfPlayer, PanelManager.Back, Language.Common.Close, null, null, false);
			return false;
		}
		if (input.Length < 3 || input.Length > 20)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back, Language.Common.Close, null, null, false);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Seeds every bound value. PlayerNameInput starts as the current name, so submitting without
	/// edits triggers the unchanged-name alert.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		
		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo(ItemType.RenameAvatar);
		Data.ItemData userItem = DataHelper.GetUserItem(ItemType.RenameAvatar);
		
		SetImage(ImageProperty, itemInfo.IconURL, false);
		// Wraps the localised description in bracketed markup tags, with the item's localised
		// name, looked up by its Id, in a nested tag pair inside it.
		RenamePlayerItemDescription = "[461e1a]" + string.Format(Language.Stronghold_Dialog.WithHelpOfItemNYouAtAnyMomentCanChangeYourName, "[6b3005][b]" + Language.Items.Name[itemInfo.Id] + "[/b][-]") + "[-]";
		// A missing user item counts as zero, which makes hasItem false. Example: owning 3 gives
		// hasItem true and a Count of PlayerHas2 followed by " x" and 3 formatted by
		// Helper.FormatNumberWithSeparator.
		int itemCount = userItem == null ? 0 : userItem.Count;
		hasItem = itemCount > 0;
		Count = ItemCountFormat(itemCount);
		Price = itemInfo.RealMoney;
		PlayerNameMaxCharsLabel = Language.Stronghold_Dialog.EnterNewNameUpTo20Symbols;
		PlayerNameLabel = Language.AcquaintanceWithPlayer_Dialog.Name;
		PlayerNameInput = CoreBase.Game.User.Name;
		CopyBtnLabel = Language.Common.Copy;
		BuyAndUseButtonText = Language.Common.BuyAndApply;
		UseButtonText = Language.Common.Apply;
		
		PlayerFBNameLabel = Language.AcquaintanceWithPlayer_Dialog.NameOnFacebook;
		if (Facebook.Unity.FB.IsLoggedIn && CoreBase.Game.SocialManager.IsFacebookLinked)
		{
			FBConnected = true;
			_normalFBName = CoreBase.Game.FacebookManager.FullUserName;
			// Keeps the Facebook name within the 20-character input limit. A full name longer than
			// 20 is replaced by the first 20 characters of UserName, so the copied text is at most
			// 20 characters.
			if (_normalFBName.Length > 20)
			{
				_normalFBName = CoreBase.Game.FacebookManager.UserName.Substring(0, 20);
				PlayerFBName = _normalFBName;
			}
			else
			{
				PlayerFBName = _normalFBName;			
			}
		}
	}

	/// <summary>
	/// Virtual, so derived blocks can format the count label differently.
	/// </summary>
	protected virtual string ItemCountFormat(int count)
	{
		return Language.Items_Store_Dialog.PlayerHas2 + " x" + Helper.FormatNumberWithSeparator(count);
	}
	
	/// <summary>
	/// Ignores None. Any other command ends the wait and removes the subscription added by Use or
	/// BuyAndUse, and only End closes the view with PanelManager.Back.
	/// </summary>
	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		if (command == CommandWaitingType.None) return;

		_waitingForUse = false;
		BasePlugin.Waiting -= WaitUseCommandHandler;

		if (command != CommandWaitingType.End) return;

		PanelManager.Back();
	}
}
