/*
 * Order or buy dialog body for one alliance market item, taken from the panel data under "item".
 * The substate chosen at construction decides the mode: substate 1 spends valour points through
 * Order and the server item-order call, and any other value spends loyalty points through Buy and
 * the server item-buy call. CreateControls fills the texts, then UpdateSlider sets the slider
 * range from the user's balance, and then UpdatePrice shows the cost against the balance. The
 * slider is given UpdatePrice as a callback, and alliance Update events rerun both. Clean disposes
 * the slider and drops the alliance subscription.
 */
using System;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceMarketOrderBlock : DynamicControl
{
	public AllianceMarketOrderBlock(int substate)
		: base("AlliancePanel/AllianceMarket/AllianceMarketOrder")
	{
		_substate = substate;
	}

	/// <summary>
	/// Cleared by WaitUseCommandHandler once a non-None command arrives; it is protected so
	/// subclasses can read or set it.
	/// </summary>
	protected bool _waitingForUse;
	/// <summary>
	/// Item dictionary entry read from the panel data in CreateControls. Order, Buy, UpdateSlider
	/// and UpdatePrice all dereference it, so they need CreateControls to have run first.
	/// </summary>
	DictionaryInfo.Item _item;
	int _substate;
	/// <summary>
	/// True when the balance cannot cover one unit; each UpdateSlider call sets it.
	/// </summary>
	bool _notEnoughPoints;

	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
	public EZData.Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
	public Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateCountLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> CountLabelProperty { get { return _privateCountLabelProperty; } }
	public string CountLabel { get { return CountLabelProperty.GetValue(); } set { CountLabelProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateCancelButtonTextProperty = new EZData.Property<string>();
	public EZData.Property<string> CancelButtonTextProperty { get { return _privateCancelButtonTextProperty; } }
	public string CancelButtonText { get { return CancelButtonTextProperty.GetValue(); } set { CancelButtonTextProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateOrderButtonTextProperty = new EZData.Property<string>();
	public EZData.Property<string> OrderButtonTextProperty { get { return _privateOrderButtonTextProperty; } }
	public string OrderButtonText { get { return OrderButtonTextProperty.GetValue(); } set { OrderButtonTextProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privatePriceProperty = new EZData.Property<string>();
	public EZData.Property<string> PriceProperty { get { return _privatePriceProperty; } }
	public string Price { get { return PriceProperty.GetValue(); } set { PriceProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privatePriceLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> PriceLabelProperty { get { return _privatePriceLabelProperty; } }
	public string PriceLabel { get { return PriceLabelProperty.GetValue(); } set { PriceLabelProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateItemDescriptionProperty = new EZData.Property<string>();
	public EZData.Property<string> ItemDescriptionProperty { get { return _privateItemDescriptionProperty; } }
	public string ItemDescription { get { return ItemDescriptionProperty.GetValue(); } set { ItemDescriptionProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();
	public EZData.Property<string> ItemNameProperty { get { return _privateItemNameProperty; } }
	public string ItemName { get { return ItemNameProperty.GetValue(); } set { ItemNameProperty.SetValue(value); } }

	private readonly EZData.Property<bool> _privateOrderVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> OrderVisibleProperty { get { return _privateOrderVisibleProperty; } }
	public bool OrderVisible { get { return OrderVisibleProperty.GetValue(); } set { OrderVisibleProperty.SetValue(value); } }

	private readonly EZData.Property<bool> _privateBuyVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> BuyVisibleProperty { get { return _privateBuyVisibleProperty; } }
	public bool BuyVisible { get { return BuyVisibleProperty.GetValue(); } set { BuyVisibleProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateBuyButtonTextProperty = new EZData.Property<string>();
	public EZData.Property<string> BuyButtonTextProperty { get { return _privateBuyButtonTextProperty; } }
	public string BuyButtonText { get { return BuyButtonTextProperty.GetValue(); } set { BuyButtonTextProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privatePointsIconProperty = new EZData.Property<string>();
	public EZData.Property<string> PointsIconProperty { get { return _privatePointsIconProperty; } }
	public string PointsIcon { get { return PointsIconProperty.GetValue(); } set { PointsIconProperty.SetValue(value); } }

	private readonly EZData.Property<bool> _privateDisabledBtnVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> DisabledBtnVisibleProperty { get { return _privateDisabledBtnVisibleProperty; } }
	public bool DisabledBtnVisible { get { return DisabledBtnVisibleProperty.GetValue(); } set { DisabledBtnVisibleProperty.SetValue(value); } }

	private readonly EZData.Property<bool> _privateDisabledThumbVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> DisabledThumbVisibleProperty { get { return _privateDisabledThumbVisibleProperty; } }
	public bool DisabledThumbVisible { get { return DisabledThumbVisibleProperty.GetValue(); } set { DisabledThumbVisibleProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateDisabledButtonTextProperty = new EZData.Property<string>();
	public EZData.Property<string> DisabledButtonTextProperty { get { return _privateDisabledButtonTextProperty; } }
	public string DisabledButtonText { get { return DisabledButtonTextProperty.GetValue(); } set { DisabledButtonTextProperty.SetValue(value); } }


	/// <summary>
	/// Slider state is held in an EZData variable context for binding. UpdateSlider creates it once
	/// and reuses it after that.
	/// </summary>
	public readonly EZData.VariableContext<SliderContext> SliderEzVariableContext = new EZData.VariableContext<SliderContext>();
	public SliderContext Slider { get { return SliderEzVariableContext.Value; } set { SliderEzVariableContext.Value = value; } }

	/// <summary>
	/// The affordability alert is checked before the zero-count alert. With a unit price of 50 and
	/// 120 valour, selecting 3 costs 150 and is refused; with 30 valour even a zero selection is
	/// refused, because one unit is already out of reach.
	/// </summary>
	public void Order()
	{
		if (Slider.SelectedCount * _item.ValourPoints > CoreBase.Game.User.ValourPoints || _item.ValourPoints > CoreBase.Game.User.ValourPoints)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention,
				Language.Message.NotEnoughPointsOfValorForMakingOrder,
				PanelManager.Back,
				Language.Common.Close);
			return;
		}

		if (Slider.SelectedCount == 0)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention,
				Language.Message.NecessaryPointAmountPurchasedItem, PanelManager.Back,
				Language.Common.Close);
			return;
		}

		// Back runs straight after the request call.
		CoreBase.Server.Alliance.AllianceItemOrder(_item.Id, Slider.SelectedCount);
		PanelManager.Back();
	}

	/// <summary>
	/// Runs the same two checks as Order, in the same order, against loyalty points, with its own
	/// warning text for the first check.
	/// </summary>
	public void Buy()
	{
		if (Slider.SelectedCount * _item.LoyaltyPoints > CoreBase.Game.User.LoyaltyPoints || _item.LoyaltyPoints > CoreBase.Game.User.LoyaltyPoints)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention,
				(string)Language.Message.Warnings[91],
				PanelManager.Back,
				Language.Common.Close);
			return;
		}

		if (Slider.SelectedCount == 0)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention,
				Language.Message.NecessaryPointAmountPurchasedItem, PanelManager.Back,
				Language.Common.Close);
			return;
		}

		CoreBase.Server.Alliance.AllianceItemBuy(_item.Id, Slider.SelectedCount);

		PanelManager.Back();
	}

	public void Cancel()
	{
		SoundManager.Instance.PlaySoundByName("window_close", string.Empty);
		PanelManager.Back();
	}

	public override void Clean()
	{
		// The Slider must already exist, which holds only after CreateControls has run
		// UpdateSlider.
		Slider.Dispose();
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;

		base.Clean();
	}

	/// <summary>
	/// Renders the cost over the balance, each number with comma separators and its own colour tag;
	/// the trailing [-][-] closes both tags.
	/// </summary>
	protected virtual void SetPrice(int val1, int val2)
	{
		Price = "[ffe49c]" + Helper.FormatNumberWithSeparator(val1, ",") + "/[febe72]" +
			Helper.FormatNumberWithSeparator(val2, ",") + "[-][-]";
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_item = Data.Get<DictionaryInfo.Item>("item");
		SetImage(ImageProperty, _item.IconURL);

		OrderButtonText = Language.Common.Procure;
		CancelButtonText = Language.Common.Cancel;
		BuyButtonText = Language.Common.Buy;
		// Reads as the Procure text in the catalog substate and as the Buy text otherwise.
		DisabledButtonText = CatalogSubstate() ? OrderButtonText : BuyButtonText;

		ItemName = (string)Language.Items.Name[_item.Id];
		ItemDescription = (string)Language.Items.Description_tech[_item.Id];
		CountLabel = Language.ClanStore_Dialog.Number;
		PriceLabel = Language.ClanStore_Dialog.Cost;

		if (CatalogSubstate())
		{
			OrderVisible = true;
			PointsIcon = GetDoblestIconName();
		}
		else
		{
			PointsIcon = GetLoyalnostIconName();
			BuyVisible = true;
		}

		// UpdateSlider must run before UpdatePrice, which reads Slider.SelectedCount. The
		// subscription comes last, so no alliance update reaches a half-built block.
		UpdateSlider();
		UpdatePrice();
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	protected virtual string GetDoblestIconName()
	{
		return "doblest";
	}

	protected virtual string GetLoyalnostIconName()
	{
		return "loyalnost";
	}

	void UpdateSlider(int currentSelected = 0)
	{
		// Compares the balance for the active mode with the price of one unit: 250 loyalty against
		// a price of 300 sets the disabled-thumb flag.
		if ((CatalogSubstate() ? CoreBase.Game.User.ValourPoints : CoreBase.Game.User.LoyaltyPoints) < (CatalogSubstate() ? _item.ValourPoints : _item.LoyaltyPoints))
		{
			_notEnoughPoints = true;
			DisabledThumbVisible = true;
		}
		else
		{
			_notEnoughPoints = false;
			DisabledThumbVisible = false;
		}

		Slider = Slider ?? new SliderContext();
		int max;
		if (CatalogSubstate())
		{
			// A float floor, then a double division, truncated by the cast: 250 valour at 60 each
			// gives 4. Math.Max keeps a price of 0 from dividing by zero, so such an item allows
			// as many units as the user has points.
			max = (int)(Math.Floor((float)CoreBase.Game.User.ValourPoints) / Math.Max(_item.ValourPoints, 1));
		}
		else
		{
			// A non-negative stock count caps the maximum: 250 loyalty at 60 each with 2 in stock
			// gives min(4, 2) = 2. A negative count leaves only the balance limit.
			if (CoreBase.Game.User.AllianceMarketItems[_item.Id].Count >= 0)
			{
				max = Math.Min(
					(int)(Math.Floor((float)CoreBase.Game.User.LoyaltyPoints) / Math.Max(_item.LoyaltyPoints, 1)),
					CoreBase.Game.User.AllianceMarketItems[_item.Id].Count);
			}
			else
			{
				max = (int)(Math.Floor((float)CoreBase.Game.User.LoyaltyPoints) / Math.Max(_item.LoyaltyPoints, 1));
			}
		}

		// currentSelected is 0 on the first build and the previous selection on alliance updates,
		// so re-initialising keeps the user's choice.
		Slider.Init(currentSelected, max, 1, this, UpdatePrice);
	}

	void AllianceChangedHandler(UpdateTypes v)
	{
		// Other update kinds are ignored.
		if (v == UpdateTypes.Update)
		{
			UpdateSlider(Slider.SelectedCount);
			UpdatePrice();
		}
	}

	void UpdatePrice()
	{
		// A price of 60 times 3 selected gives 180, which is shown against the current balance as
		// 180/250.
		var val1 = (CatalogSubstate() ? _item.ValourPoints : _item.LoyaltyPoints) * Slider.SelectedCount;
		var val2 = (CatalogSubstate() ? CoreBase.Game.User.ValourPoints : CoreBase.Game.User.LoyaltyPoints);
		SetPrice(val1, val2);
	}

	bool CatalogSubstate()
	{
		return _substate == 1;
	}

	/// <summary>
	/// None is ignored and leaves the subscription in place. Any other command clears the waiting
	/// flag and unsubscribes, and only End also navigates back.
	/// </summary>
	void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		if (command == CommandWaitingType.None)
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

}
