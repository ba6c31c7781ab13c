/*
 * Holds the bindable data and click handlers for the avatar-change view: textures, labels, price
 * and flags, plus the code that submits a chosen avatar URL. FbAvatarClick loads the linked
 * Facebook picture into the main preview, records its URL as the new avatar and passes slot 11 to
 * the derived class's SetSelectedAvatar. Use and BuyAndUse first reject an unchanged URL, then
 * ignore clicks while a request is pending; BuyAndUse also compares the user's money with the item
 * price and offers the bank instead. Both send ChangeAvatar, set _waitingForUse and subscribe to
 * BasePlugin.Waiting, whose handler clears the flag, unsubscribes on any non-None command and goes
 * back only on End.
 */
using Data;
using EZData;
using Facebook.Unity;
using JetBrains.Annotations;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using UnityEngine;

/// <summary>
/// Abstract: the constructor fixes the prefab path and derived classes supply SetSelectedAvatar.
/// Each data member below is a Property&lt;T&gt; paired with a plain getter and setter that read
/// and write through it, so anything bound to the Property sees every change.
/// </summary>
internal abstract class ChangePlayerAvatarBlock : DynamicControl
{
	/// <summary>
	/// True from the moment a change request is sent until WaitUseCommandHandler sees a non-None
	/// command; while it is set, Use and BuyAndUse return without sending a second request.
	/// </summary>
	protected bool _waitingForUse;
	[NotNull]
	protected string _oldAvatarUrl;
	[NotNull]
	protected string _newAvatarUrl;
	protected ChangePlayerAvatarBlock() : base("ChangePlayerAvatar/ChangePlayerAvatar")
	{
	}

	/// <summary>
	/// Receives the chosen slot number so the derived class can mark the selection; FbAvatarClick
	/// passes 11.
	/// </summary>
	protected abstract void SetSelectedAvatar(int num);

	private readonly Property<string> _privateSelectAvatarLabelProperty = new Property<string>();
	public Property<string> SelectAvatarLabelProperty
	{
		get
		{
			return this._privateSelectAvatarLabelProperty;
		}
	}

	public string SelectAvatarLabel
	{
		get
		{
			return this.SelectAvatarLabelProperty.GetValue();
		}

		set
		{
			this.SelectAvatarLabelProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Avatar1 through Avatar10 repeat one pattern: a bindable Texture2D per slot, read and written
	/// through the wrapper property that follows it.
	/// </summary>
	private readonly Property<UnityEngine.Texture2D> _privateAvatar1Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar1Property
	{
		get
		{
			return this._privateAvatar1Property;
		}
	}

	public UnityEngine.Texture2D Avatar1
	{
		get
		{
			return this.Avatar1Property.GetValue();
		}

		set
		{
			this.Avatar1Property.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar2Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar2Property
	{
		get
		{
			return this._privateAvatar2Property;
		}
	}

	public UnityEngine.Texture2D Avatar2
	{
		get
		{
			return this.Avatar2Property.GetValue();
		}

		set
		{
			this.Avatar2Property.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar3Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar3Property
	{
		get
		{
			return this._privateAvatar3Property;
		}
	}

	public UnityEngine.Texture2D Avatar3
	{
		get
		{
			return this.Avatar3Property.GetValue();
		}

		set
		{
			this.Avatar3Property.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar4Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar4Property
	{
		get
		{
			return this._privateAvatar4Property;
		}
	}

	public UnityEngine.Texture2D Avatar4
	{
		get
		{
			return this.Avatar4Property.GetValue();
		}

		set
		{
			this.Avatar4Property.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar5Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar5Property
	{
		get
		{
			return this._privateAvatar5Property;
		}
	}

	public UnityEngine.Texture2D Avatar5
	{
		get
		{
			return this.Avatar5Property.GetValue();
		}

		set
		{
			this.Avatar5Property.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar6Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar6Property
	{
		get
		{
			return this._privateAvatar6Property;
		}
	}

	public UnityEngine.Texture2D Avatar6
	{
		get
		{
			return this.Avatar6Property.GetValue();
		}

		set
		{
			this.Avatar6Property.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar7Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar7Property
	{
		get
		{
			return this._privateAvatar7Property;
		}
	}

	public UnityEngine.Texture2D Avatar7
	{
		get
		{
			return this.Avatar7Property.GetValue();
		}

		set
		{
			this.Avatar7Property.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar8Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar8Property
	{
		get
		{
			return this._privateAvatar8Property;
		}
	}

	public UnityEngine.Texture2D Avatar8
	{
		get
		{
			return this.Avatar8Property.GetValue();
		}

		set
		{
			this.Avatar8Property.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar9Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar9Property
	{
		get
		{
			return this._privateAvatar9Property;
		}
	}

	public UnityEngine.Texture2D Avatar9
	{
		get
		{
			return this.Avatar9Property.GetValue();
		}

		set
		{
			this.Avatar9Property.SetValue(value);
		}
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar10Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar10Property
	{
		get
		{
			return this._privateAvatar10Property;
		}
	}

	public UnityEngine.Texture2D Avatar10
	{
		get
		{
			return this.Avatar10Property.GetValue();
		}

		set
		{
			this.Avatar10Property.SetValue(value);
		}
	}

	/// <summary>
	/// Preview texture; FbAvatarClick fills it by handing this Property to Helper.LoadUserAvatar
	/// together with the Facebook picture URL.
	/// </summary>
	private readonly Property<UnityEngine.Texture2D> _privateMainAvatarProperty = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> MainAvatarProperty
	{
		get
		{
			return this._privateMainAvatarProperty;
		}
	}

	public UnityEngine.Texture2D MainAvatar
	{
		get
		{
			return this.MainAvatarProperty.GetValue();
		}

		set
		{
			this.MainAvatarProperty.SetValue(value);
		}
	}

	/// <summary>
	/// FbAvatarClick does nothing while this texture is null, so the Facebook option works only
	/// after something has assigned it.
	/// </summary>
	private readonly Property<UnityEngine.Texture2D> _privateAvatarFbProperty = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> AvatarFbProperty
	{
		get
		{
			return this._privateAvatarFbProperty;
		}
	}

	public UnityEngine.Texture2D AvatarFb
	{
		get
		{
			return this.AvatarFbProperty.GetValue();
		}

		set
		{
			this.AvatarFbProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateFbAvaTextProperty = new Property<string>();
	public Property<string> FbAvaTextProperty
	{
		get
		{
			return this._privateFbAvaTextProperty;
		}
	}

	public string FbAvaText
	{
		get
		{
			return this.FbAvaTextProperty.GetValue();
		}

		set
		{
			this.FbAvaTextProperty.SetValue(value);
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

	/// <summary>
	/// Bound price as an int; the money check in BuyAndUse reads RealMoney from the item dictionary
	/// directly rather than this value.
	/// </summary>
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

	private readonly Property<string> _privateChangeAvatarItemDescriptionProperty = new Property<string>();
	public Property<string> ChangeAvatarItemDescriptionProperty
	{
		get
		{
			return this._privateChangeAvatarItemDescriptionProperty;
		}
	}

	public string ChangeAvatarItemDescription
	{
		get
		{
			return this.ChangeAvatarItemDescriptionProperty.GetValue();
		}

		set
		{
			this.ChangeAvatarItemDescriptionProperty.SetValue(value);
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
	
	private readonly Property<int> _privateSelectedAvatarProperty = new Property<int>();
	public Property<int> SelectedAvatarProperty
	{
		get
		{
			return this._privateSelectedAvatarProperty;
		}
	}

	public int SelectedAvatar
	{
		get
		{
			return this.SelectedAvatarProperty.GetValue();
		}

		set
		{
			this.SelectedAvatarProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Yes action of the not-enough-gold alert. It first calls PanelManager.Back, then records
	/// ChangePlayerAvatar as the billing trigger, sends the deposit event and opens the bank.
	/// </summary>
	public void OpenBankClick()
	{
		PanelManager.Back();
		BillingStatistics.SetTriggerType(Braredex.Vikings.Server.API.TriggerType.ChangePlayerAvatar);
		BillingStatistics.DepositTriggerEvent();
		PanelManager.OpenBank();
	}
	
	/// <summary>
	/// Needs a linked Facebook account, a non-empty picture URL and a non-null AvatarFb; if any of
	/// these is missing the click is ignored with no alert.
	/// </summary>
	public void FbAvatarClick()
	{
		string facebookAv = CoreBase.Game.FacebookManager.UserAvatarURL;
		if (!CoreBase.Game.SocialManager.IsFacebookLinked || string.IsNullOrEmpty(facebookAv)) return;
		if (this.AvatarFb == null) return;
		
		Helper.LoadUserAvatar(facebookAv, this.MainAvatarProperty);
		_newAvatarUrl = facebookAv;
		this.SetSelectedAvatar(11);
	}

	/// <summary>
	/// Checks run in order: unchanged avatar (shows an alert), pending request (silent), then
	/// price. Example: with 40 gold and a RealMoney of 50 the alert offers the bank and nothing is
	/// sent; with 50 gold the test 50 &lt; 50 is false and the request goes out.
	/// </summary>
	public void BuyAndUse()
	{
		if (!this.CorrectAvatar()) return;
		if (_waitingForUse) return;

		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo(ItemType.PlayerAvatar);
		if (CoreBase.Game.User.Money < itemInfo.RealMoney)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
			return;
		}

		// Each click that gets this far adds exactly one Waiting subscription, and
		// WaitUseCommandHandler removes it once a non-None command arrives.
		_waitingForUse = true;
		CoreBase.Game.UserManager.ChangeAvatar(_newAvatarUrl, true);
		BasePlugin.Waiting += WaitUseCommandHandler;
	}

	/// <summary>
	/// Same flow as BuyAndUse without the gold check. It passes false where BuyAndUse passes true,
	/// and plays a sound once the request is sent.
	/// </summary>
	public void Use()
	{
		if (!this.CorrectAvatar()) return;
		if (_waitingForUse) return;

		CoreBase.Game.UserManager.ChangeAvatar(_newAvatarUrl, false);
		SoundManager.Instance.PlaySoundByName("construction_destruction", string.Empty);
		_waitingForUse = true;
		BasePlugin.Waiting += WaitUseCommandHandler;
	}
	
	/// <summary>
	/// string.Equals compares ordinally and case-sensitively, so URLs that differ only in case
	/// count as a change. When nothing changed it shows an alert whose Close button calls
	/// PanelManager.Back, and returns false.
	/// </summary>
	private bool CorrectAvatar()
	{
		if (_oldAvatarUrl.Equals(_newAvatarUrl))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChanges, PanelManager.Back, Language.Common.Close, null, null, false);
			return false;
		}
		return true;
	}

	private void UserAvatarLoadedHandler()
	{
	}
	
	/// <summary>
	/// Subscribed to BasePlugin.Waiting by Use and BuyAndUse. A None command is ignored and the
	/// subscription stays. Any other command ends the wait and unsubscribes, and only End also goes
	/// back, so any other value leaves the block open for another try.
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
