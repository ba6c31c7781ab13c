/*
 * Lets the player destroy a building at once with a torch item, either by applying an owned torch
 * or by buying one and applying it. FillContainer fills the bound texts, price, icon and
 * torch-ownership flag, and it runs again on item changes. The buy path sends BuyItem and waits
 * for the command to end, then calls ApplyClick, which sends the delete, waits again and goes back
 * on success. _waitingForUse blocks repeated clicks and refreshes while a command is pending.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class DeleteBuildingDestroyBlock : DynamicControl
{
	private readonly EZData.Property<string> _privateDestroyTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<Texture2D> _privateDestroyImageProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<string> _privateYouHaveTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<Texture2D> _privateTorchIconProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<int> _privateTorchPriceProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateBuyTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateApplyTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateIsTorchesProperty = new EZData.Property<bool>();

	/// <summary>
	/// Set while a buy or delete command is pending. Both click methods and the item refresh do
	/// nothing while it is true.
	/// </summary>
	protected bool _waitingForUse;

	public EZData.Property<string> DestroyTextProperty => _privateDestroyTextProperty;

	public string DestroyText
	{
		get
		{
			return DestroyTextProperty.GetValue();
		}
		set
		{
			DestroyTextProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> DestroyImageProperty => _privateDestroyImageProperty;

	public Texture2D DestroyImage
	{
		get
		{
			return DestroyImageProperty.GetValue();
		}
		set
		{
			DestroyImageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> YouHaveTextProperty => _privateYouHaveTextProperty;

	public string YouHaveText
	{
		get
		{
			return YouHaveTextProperty.GetValue();
		}
		set
		{
			YouHaveTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> DescriptionProperty => _privateDescriptionProperty;

	public string Description
	{
		get
		{
			return DescriptionProperty.GetValue();
		}
		set
		{
			DescriptionProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> TorchIconProperty => _privateTorchIconProperty;

	public Texture2D TorchIcon
	{
		get
		{
			return TorchIconProperty.GetValue();
		}
		set
		{
			TorchIconProperty.SetValue(value);
		}
	}

	public EZData.Property<int> TorchPriceProperty => _privateTorchPriceProperty;

	public int TorchPrice
	{
		get
		{
			return TorchPriceProperty.GetValue();
		}
		set
		{
			TorchPriceProperty.SetValue(value);
		}
	}

	public EZData.Property<string> BuyTextProperty => _privateBuyTextProperty;

	public string BuyText
	{
		get
		{
			return BuyTextProperty.GetValue();
		}
		set
		{
			BuyTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ApplyTextProperty => _privateApplyTextProperty;

	public string ApplyText
	{
		get
		{
			return ApplyTextProperty.GetValue();
		}
		set
		{
			ApplyTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsTorchesProperty => _privateIsTorchesProperty;

	public bool IsTorches
	{
		get
		{
			return IsTorchesProperty.GetValue();
		}
		set
		{
			IsTorchesProperty.SetValue(value);
		}
	}

	public DeleteBuildingDestroyBlock()
		: base("BuildingsPanel/DestroyPanel/DeleteBuildingDialogDestroyBlock")
	{
	}

	public void BuyAndApplyClick()
	{
		if (!_waitingForUse)
		{
			DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo(ItemType.TorchDestroyGod);
			// If the balance is below the torch's RealMoney, nothing is sent; a billing trigger is
			// recorded and the not-enough-money dialog opens instead.
			if (CoreBase.Game.User.Money < itemInfo.RealMoney)
			{
				BillingStatistics.SetTriggerType(TriggerType.BuyDestroyGodItem, itemInfo.Id.ToString());
				PanelManager.OpenNotEnoughtMoneyDialog();
			}
			else
			{
				// Setting the flag before sending stops a second click from buying twice.
				// WaitBuyCommandHandler clears it before calling ApplyClick, because ApplyClick
				// ignores calls while the flag is set.
				_waitingForUse = true;
				CoreBase.Server.Item.BuyItem(itemInfo.Id, true, 1);
				Server.BasePlugin.Waiting += WaitBuyCommandHandler;
			}
		}
	}

	public void ApplyClick()
	{
		if (!_waitingForUse)
		{
			// The building to delete is read from the control's Data under the "buildingData" key.
			Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
			CoreBase.Server.Building.Delete(Data.CityId, buildingData.Key, true, false);
			SoundManager.Instance.PlaySoundByName("construction_destruction");
			_waitingForUse = true;
			Server.BasePlugin.Waiting += WaitUseCommandHandler;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		FillContainer();
		CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
	}

	private void ItemsChangedHandler(UpdateTypes v1, List<int> v2)
	{
		// Refreshing is skipped while a command is pending, so the texts do not change until it
		// resolves.
		if (!_waitingForUse)
		{
			FillContainer();
		}
	}

	protected virtual void FillContainer()
	{
		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo(ItemType.TorchDestroyGod);
		Data.ItemData userItem = DataHelper.GetUserItem(ItemType.TorchDestroyGod);
		// A missing user item counts as zero torches, which makes IsTorches false.
		int num = ((userItem != null) ? userItem.Count : 0);
		DestroyText = Language.BuildingInfo.Destroy;
		IsTorches = num > 0;
		UpdateDescriptions(itemInfo);
		TorchPrice = itemInfo.RealMoney;
		BuyText = Language.Common.BuyAndApply;
		ApplyText = Language.Common.Apply;
		DictionaryInfo.Item item = CoreBase.Game.Dictionary.Items[40];
		SetImage(TorchIconProperty, item.IconURL);
	}

	protected virtual void UpdateDescriptions(DictionaryInfo.Item torch)
	{
		Data.ItemData userItem = DataHelper.GetUserItem(ItemType.TorchDestroyGod);
		int num = ((userItem != null) ? userItem.Count : 0);
		string playerHas = Language.BuildingInfo.PlayerHas;
		// Builds a coloured "has xN" line, with N formatted by the separator helper.
		YouHaveText = "[DCA563]" + playerHas + "[-][FFE49C] x" + Helper.FormatNumberWithSeparator(num) + "[-]";
		// The torch's localised name, in bold, is inserted into the description format string.
		Description = "[DCA563]" + string.Format(Language.BuildingInfo.UseTorchToDestroyBuildingImmediately, "[ffe49c][b]" + (string)Language.Items.Name[torch.Id] + "[/b][-]") + "[-]";
	}

	private void WaitBuyCommandHandler(string message, CommandWaitingType command, int error)
	{
		// Unsubscribes on the first event of any type; only End clears the flag and continues to
		// ApplyClick, so any other event leaves the flag set.
		Server.BasePlugin.Waiting -= WaitBuyCommandHandler;
		if (command == CommandWaitingType.End)
		{
			_waitingForUse = false;
			ApplyClick();
		}
	}

	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		// Start events are ignored and the handler stays subscribed. Any other event clears the
		// flag and unsubscribes, and only End closes the panel with Back.
		if (command != CommandWaitingType.Start)
		{
			_waitingForUse = false;
			Server.BasePlugin.Waiting -= WaitUseCommandHandler;
			if (command == CommandWaitingType.End)
			{
				PanelManager.Back();
			}
		}
	}
}
