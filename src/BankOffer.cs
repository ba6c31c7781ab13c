/*
 * Binds one bank proposal (ProposalData) to a prefab-based UI control through bindable EZData
 * properties, and drives its purchase, free-claim and full-list actions. The constructor picks the
 * prefab, a statistics position and an optional city-expansion present. Initialize fills the
 * properties once, branching on the proposal type. Presents are laid out in rows of six, and
 * PreferableSize predicts the same layout's height. SetContentVisible initializes lazily and loads
 * images when the content is shown. BuyBtnClick locks the button, records the offer in static
 * fields, starts the billing purchase and sends statistics, and a coroutine releases the lock
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BankOffer : DynamicControl
{	
	/// <summary>
	/// Vertical gap in a spacer row between present rows, used both by InitOfferPresents and by the
	/// height formula in PreferableSize, so changing it changes both together.
	/// </summary>
	private const int DISTANCE_BETWEEN_BONUSES = 8;
	
	/// <summary>
	/// Presents per row; InitOfferPresents starts a new row after every sixth present and
	/// PreferableSize uses the same value to count rows.
	/// </summary>
	protected const int PRESENTS_COUNT_IN_LINE = 6;
	
	/// <summary>
	/// Each bindable value below follows one pattern: a readonly EZData.Property field exposed as a
	/// property object for binding, plus a plain string, bool, texture or vector wrapper that reads
	/// and writes it.
	/// </summary>
	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	public EZData.Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}
	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateMoneyValueProperty = new EZData.Property<string>();
	public EZData.Property<string> MoneyValueProperty
	{
		get { return _privateMoneyValueProperty; }
	}
	public string MoneyValue
	{
		get { return MoneyValueProperty.GetValue(); }
		set { MoneyValueProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateAdditionalMoneyProperty = new EZData.Property<string>();
	public EZData.Property<string> AdditionalMoneyProperty
	{
		get { return _privateAdditionalMoneyProperty; }
	}
	public string AdditionalMoney
	{
		get { return AdditionalMoneyProperty.GetValue(); }
		set { AdditionalMoneyProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateAdditionalPercentageProperty = new EZData.Property<string>();
	public EZData.Property<string> AdditionalPercentageProperty
	{
		get { return _privateAdditionalPercentageProperty; }
	}
	public string AdditionalPercentage
	{
		get { return AdditionalPercentageProperty.GetValue(); }
		set { AdditionalPercentageProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateAdditionalPercentageTextProperty = new EZData.Property<string>();
	public EZData.Property<string> AdditionalPercentageTextProperty
	{
		get { return _privateAdditionalPercentageTextProperty; }
	}
	public string AdditionalPercentageText
	{
		get { return AdditionalPercentageTextProperty.GetValue(); }
		set { AdditionalPercentageTextProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privatePriceTextProperty = new EZData.Property<string>();
	public EZData.Property<string> PriceTextProperty
	{
		get { return _privatePriceTextProperty; }
	}
	public string PriceText
	{
		get { return PriceTextProperty.GetValue(); }
		set { PriceTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateBuyBtnTextProperty = new EZData.Property<string>();
	public EZData.Property<string> BuyBtnTextProperty
	{
		get { return _privateBuyBtnTextProperty; }
	}
	public string BuyBtnText
	{
		get { return BuyBtnTextProperty.GetValue(); }
		set { BuyBtnTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateFreeLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> FreeLabelProperty
	{
		get { return _privateFreeLabelProperty; }
	}
	public string FreeLabel
	{
		get { return FreeLabelProperty.GetValue(); }
		set { FreeLabelProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateOldPriceTextProperty = new EZData.Property<string>();
	public EZData.Property<string> OldPriceTextProperty
	{
		get { return _privateOldPriceTextProperty; }
	}
	public string OldPriceText
	{
		get { return OldPriceTextProperty.GetValue(); }
		set { OldPriceTextProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privateOldPriceTitleProperty = new EZData.Property<string>();
	public EZData.Property<string> OldPriceTitleProperty
	{
		get { return _privateOldPriceTitleProperty; }
	}
	public string OldPriceTitle
	{
		get { return OldPriceTitleProperty.GetValue(); }
		set { OldPriceTitleProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateFullListBtnTextProperty = new EZData.Property<string>();
	public EZData.Property<string> FullListBtnTextProperty
	{
		get { return _privateFullListBtnTextProperty; }
	}
	public string FullListBtnText
	{
		get { return FullListBtnTextProperty.GetValue(); }
		set { FullListBtnTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateOldPriceIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> OldPriceIsVisibleProperty
	{
		get { return _privateOldPriceIsVisibleProperty; }
	}
	public bool OldPriceIsVisible
	{
		get { return OldPriceIsVisibleProperty.GetValue(); }
		set { OldPriceIsVisibleProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateSaleOutProperty = new EZData.Property<string>();
	public EZData.Property<string> SaleOutProperty
	{
		get { return _privateSaleOutProperty; }
	}
	public string SaleOut
	{
		get { return SaleOutProperty.GetValue(); }
		set { SaleOutProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateRemainingTimeProperty = new EZData.Property<string>();
	public EZData.Property<string> RemainingTimeProperty
	{
		get { return _privateRemainingTimeProperty; }
	}
	public string RemainingTime
	{
		get { return RemainingTimeProperty.GetValue(); }
		set { RemainingTimeProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateRemainingTimeTextProperty = new EZData.Property<string>();
	public EZData.Property<string> RemainingTimeTextProperty
	{
		get { return _privateRemainingTimeTextProperty; }
	}
	public string RemainingTimeText
	{
		get { return RemainingTimeTextProperty.GetValue(); }
		set { RemainingTimeTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privatePresentExistsProperty = new EZData.Property<bool>();
	public EZData.Property<bool> PresentExistsProperty
	{
		get { return _privatePresentExistsProperty; }
	}
	public bool PresentExists
	{
		get { return PresentExistsProperty.GetValue(); }
		set { PresentExistsProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateAdditionalMoneyExistProperty = new EZData.Property<bool>();
	public EZData.Property<bool> AdditionalMoneyExistProperty
	{
		get { return _privateAdditionalMoneyExistProperty; }
	}
	public bool AdditionalMoneyExist
	{
		get { return AdditionalMoneyExistProperty.GetValue(); }
		set { AdditionalMoneyExistProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privatePresentDescriptionProperty = new EZData.Property<string>();
	public EZData.Property<string> PresentDescriptionProperty
	{
		get { return _privatePresentDescriptionProperty; }
	}
	public string PresentDescription
	{
		get { return PresentDescriptionProperty.GetValue(); }
		set { PresentDescriptionProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<Texture2D> _privatePresentIconProperty = new EZData.Property<Texture2D>();
	public EZData.Property<Texture2D> PresentIconProperty
	{
		get { return _privatePresentIconProperty; }
	}
	public Texture2D PresentIcon
	{
		get { return PresentIconProperty.GetValue(); }
		set { PresentIconProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateCoinsQuantityIconProperty = new EZData.Property<string>();
	public EZData.Property<string> CoinsQuantityIconProperty
	{
		get { return _privateCoinsQuantityIconProperty; }
	}
	public string CoinsQuantityIcon
	{
		get { return CoinsQuantityIconProperty.GetValue(); }
		set { CoinsQuantityIconProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateNotURLImageProperty = new EZData.Property<bool>();
	public EZData.Property<bool> NotURLImageProperty
	{
		get { return _privateNotURLImageProperty; }
	}
	public bool NotURLImage
	{
		get { return NotURLImageProperty.GetValue(); }
		set { NotURLImageProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateNotURLImagePathProperty = new EZData.Property<string>();
	public EZData.Property<string> NotURLImagePathProperty
	{
		get { return _privateNotURLImagePathProperty; }
	}
	public string NotURLImagePath
	{
		get { return NotURLImagePathProperty.GetValue(); }
		set { NotURLImagePathProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateTimeEnableProperty = new EZData.Property<bool>();
	public EZData.Property<bool> TimeEnableProperty
	{
		get { return _privateTimeEnableProperty; }
	}
	public bool TimeEnable
	{
		get { return TimeEnableProperty.GetValue(); }
		set { TimeEnableProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<Texture2D> _privateBannerImageProperty = new EZData.Property<Texture2D>();
	public EZData.Property<Texture2D> BannerImageProperty
	{
		get { return _privateBannerImageProperty; }
	}
	public Texture2D BannerImage
	{
		get { return BannerImageProperty.GetValue(); }
		set { BannerImageProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Set only in InitUsualOffer; it moves the money label up when additional money is shown.
	/// </summary>
	private readonly EZData.Property<Vector2> _privateMoneyValuePositionProperty = new EZData.Property<Vector2>();
	public EZData.Property<Vector2> MoneyValuePositionProperty
	{
		get { return _privateMoneyValuePositionProperty; }
	}
	public Vector2 MoneyValuePosition
	{
		get { return MoneyValuePositionProperty.GetValue(); }
		set { MoneyValuePositionProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<Vector2> _privateIconGoldPositionProperty = new EZData.Property<Vector2>();
	public EZData.Property<Vector2> IconGoldPositionProperty
	{
		get { return _privateIconGoldPositionProperty; }
	}
	public Vector2 IconGoldPosition
	{
		get { return IconGoldPositionProperty.GetValue(); }
		set { IconGoldPositionProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateAdditionalGoldTextProperty = new EZData.Property<string>();
	public EZData.Property<string> AdditionalGoldTextProperty
	{
		get { return _privateAdditionalGoldTextProperty; }
	}
	public string AdditionalGoldText
	{
		get { return AdditionalGoldTextProperty.GetValue(); }
		set { AdditionalGoldTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateAdditionalGoldValueProperty = new EZData.Property<string>();
	public EZData.Property<string> AdditionalGoldValueProperty
	{
		get { return _privateAdditionalGoldValueProperty; }
	}
	public string AdditionalGoldValue
	{
		get { return AdditionalGoldValueProperty.GetValue(); }
		set { AdditionalGoldValueProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateAdditionalGoldExistsProperty = new EZData.Property<bool>();
	public EZData.Property<bool> AdditionalGoldExistsProperty
	{
		get { return _privateAdditionalGoldExistsProperty; }
	}
	public bool AdditionalGoldExists
	{
		get { return AdditionalGoldExistsProperty.GetValue(); }
		set { AdditionalGoldExistsProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Written as a side effect of reading PreferableSize, not in Initialize.
	/// </summary>
	private readonly EZData.Property<Vector2> _privateChildsPositionProperty = new EZData.Property<Vector2>();
	public EZData.Property<Vector2> ChildsPositionProperty
	{
		get { return _privateChildsPositionProperty; }
	}
	public Vector2 ChildsPosition
	{
		get { return ChildsPositionProperty.GetValue(); }
		set { ChildsPositionProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateShowWarningMessageProperty = new EZData.Property<bool>();
	public EZData.Property<bool> ShowWarningMessageProperty
	{
		get { return _privateShowWarningMessageProperty; }
	}
	public bool ShowWarningMessage
	{
		get { return ShowWarningMessageProperty.GetValue(); }
		set { ShowWarningMessageProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();
	public EZData.Property<string> MessageProperty
	{
		get { return _privateMessageProperty; }
	}
	public string Message
	{
		get { return MessageProperty.GetValue(); }
		set { MessageProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateTotalSumProperty = new EZData.Property<string>();
	public EZData.Property<string> TotalSumProperty
	{
		get { return _privateTotalSumProperty; }
	}
	public string TotalSum
	{
		get { return TotalSumProperty.GetValue(); }
		set { TotalSumProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateBannerImageVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> BannerImageVisibleProperty
	{
		get { return _privateBannerImageVisibleProperty; }
	}
	public bool BannerImageVisible
	{
		get { return BannerImageVisibleProperty.GetValue(); }
		set { BannerImageVisibleProperty.SetValue(value); }
	}
	
	/// <summary>
	/// These static fields are shared by every offer; each BuyBtnClick overwrites all three just
	/// before calling InAppBilling.Buy, so they describe the most recent purchase attempt.
	/// </summary>
	public static string LastOfferID;
	public static string LastOfferCurrency;
	public static string LastOfferPrice;
	/// <summary>
	/// Set only by the public constructor; the protected constructor leaves it at 0.
	/// </summary>
	public int ProposalId;
	
	protected readonly ProposalData _proposalData;
	/// <summary>
	/// Slot number sent with the statistics events in BuyBtnClick.
	/// </summary>
	private readonly int _position;
    private Dictionary<int, BankBonusItem> _items;
	
	/// <summary>
	/// The free-offer prefab replaces prefabName only for Trigger proposals whose Proposal value is
	/// exactly 0; Initialize uses the same test to show the Claim label.
	/// </summary>
	public BankOffer(ProposalData proposalData, int index, string prefabName, HintControl hint, bool hideDelimiterBefore = false) :
		base(
			(proposalData.Proposal == 0f && proposalData.Type == ProposalType.Trigger) ? FreeOfferPrefabName : prefabName)
	{
		_proposalData = proposalData;
		// Index 3 gives 13 and index 9 gives 19, while index 10 gives 110 and index 12 gives 112,
		// so positions below and above ten fall in separate ranges.
		_position = index < 10 ? 10 + index : 100 + index;
		ProposalId = _proposalData.ProposalId;
		// Main proposals skip the scan, so CityBoostSkinPresent stays null for them.
		if (_proposalData.Type != ProposalType.Main)
		{
			List<Data.PresentData> presents = _proposalData.Presents.List;
			for (int i = 0; i < presents.Count; i++)
			{
				Data.PresentData p = presents[i];
				DictionaryInfo.Item item;
				// Presents whose ItemId is missing from the item dictionary are skipped by
				// TryGetValue; the break keeps only the first city-expansion present.
				if (CoreBase.Game.Dictionary.Items.TryGetValue(p.ItemId, out item) && item.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.CityExpansion)
				{
					CityBoostSkinPresent = p;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Used by subclasses that pass their own prefab name; it fixes the position at 10 and does not
	/// look for a city-expansion present.
	/// </summary>
	protected BankOffer(ProposalData proposalData, string index, HintControl hint) :
		base(index)
	{
		_proposalData = proposalData;
		_position = 10;
	}
	
	#region Overrides
	
	/// <summary>
	/// Main offers use the base content transform. Other offers look for "Content/childs" first and
	/// then a root-level "childs"; if neither exists the result is null.
	/// </summary>
	public override Transform ContentTransform
	{
		get
		{
			if (_proposalData.Type == ProposalType.Main)
				return base.ContentTransform;
			
			var contentChilds = Instance.transform.Find("Content/childs");
			if (contentChilds != null)
				return contentChilds;

			return Instance.transform.Find("childs");
		}
	}

	/// <summary>
	/// Height depends on the proposal type, additional money and the number of visible presents,
	/// with a fixed width of 768. For non-Main types it needs _helper, so it must not be read
	/// before CreateControls has run.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			int v = 0;
			switch (_proposalData.Type)
			{
				case ProposalType.Main:
					v = 229;
					break;
				case ProposalType.Sale:
					// Additional money adds 100 to the height and moves the child block down by
					// the same 100, for example 866 and -792 instead of 766 and -692.
					v = _proposalData.AdditionalMoney > 0 ? 866 : 766;
					this.ChildsPosition = (_proposalData.AdditionalMoney > 0 ? new Vector2(_helper.ChildPositionOffset, -792) : new Vector2(_helper.ChildPositionOffset, -692));
					break;
				case ProposalType.Special:
				case ProposalType.Trigger:
				case ProposalType.EventTrigger:
					v = _proposalData.AdditionalMoney > 0 ? 912 : 812;
					this.ChildsPosition = (_proposalData.AdditionalMoney > 0 ? new Vector2(_helper.ChildPositionOffset, -820) : new Vector2(_helper.ChildPositionOffset, -720));
					break;
			}

			if (_proposalData.Type != ProposalType.Main)
			{
				var presents = GetVisiblePresents();
				// Rows of 142 each plus an 8-per-6-presents spacing share, in integer math. With 7
				// presents: 142 * (1 + 6 / 6) = 284, plus 6 * 8 / 6 = 8, which adds 292. With 13
				// presents it adds 426 + 16 = 442. With no presents, C# division truncates toward
				// zero, so it adds 142 + (-8 / 6) = 141.
				v += 142 * (1 + (presents.Count - 1) / PRESENTS_COUNT_IN_LINE) + (presents.Count - 1) * DISTANCE_BETWEEN_BONUSES / PRESENTS_COUNT_IN_LINE;
			}

			// Accounts for the separate special-item control and its 4-unit spacer that
			// InitOfferPresents adds above the rows.
			if (CityBoostSkinPresent != null)
				v += 102;

			return
				new Point(768, v);
		}
	}

	/// <summary>
	/// _helper is resolved only here, after the base has created its controls; PreferableSize,
	/// Initialize and InitOfferPresents all call it.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();

		_helper = IoCSetup.Resolve<IBankOfferHelper>();
	}

	#endregion

	protected bool _buyIsPressed;
	
	/// <summary>
	/// Blocks repeated BuyBtnClick calls until CheckBuyBtnLocker clears it.
	/// </summary>
	private bool _buyBtnLock;

	protected IBankOfferHelper _helper;
	
	/// <summary>
	/// Shown as its own control and filtered out of GetVisiblePresents, so it is never also drawn
	/// as a normal bonus item.
	/// </summary>
	protected Data.PresentData CityBoostSkinPresent { get; private set; }

	protected static IColorsHelper colorsHelper;
	
	/// <summary>
	/// Resolves the color helper once for all instances; GetPresentDescription uses it for material
	/// class colors.
	/// </summary>
	static BankOffer()
	{
		colorsHelper = IoCSetup.Resolve<IColorsHelper>();
	}

	#region Buy

	/// <summary>
	/// Starts an in-app purchase of this proposal's product. Only the first click takes effect
	/// until the lock is released.
	/// </summary>
	public void BuyBtnClick()
	{
		if (InAppBilling.instance == null) return;
		if (_buyBtnLock) return;
		_buyIsPressed = true;
		// IsProcessing is set before the coroutine starts, so the coroutine's wait loop sees a
		// running purchase instead of finishing at once.
		InAppBilling.instance.IsProcessing = true;
		BankPanelContent.IsAnyOfferSelected = true;
		_buyBtnLock = true;
		CoreBase.Game.StartCoroutine(CheckBuyBtnLocker());

		// Statistics context comes from the panel data; if both lists are missing or empty, this
		// offer alone is used as the visible and sorted set.
		var visibleOffers = Data.Get<List<int>>("visibleOffers") ?? new List<int>();
		var sortedOffers = Data.Get<List<ProposalData>>("sortedOffers") ?? new List<ProposalData>();
		if (visibleOffers.Count == 0 && sortedOffers.Count == 0)
		{
			sortedOffers.Add(_proposalData);
			visibleOffers.Add(_proposalData.ProposalId);
		}
		
		// productPrice stays empty and currency stays empty when no bank product matches; the old
		// price defaults to "0".
		String productPrice = String.Empty;
		String currency = String.Empty;
		String old_productPrice = "0";
		// The loop does not break, so when several products share an id, the last match wins. The
		// user's local price is preferred over the USD price, and the currency falls back to
		// "USD".
		foreach (Data.ProductData data_p in CoreBase.Game.User.BankProduct)
		{
			if (data_p.ProductId == _proposalData.ProductId)
			{
				productPrice = data_p.ProductUserPrice ?? data_p.ProductPriceUsd;
				currency = data_p.ProductUserCurrency ?? "USD";
			}
			if (_proposalData.OldProductId > 0)
			{
				if (data_p.ProductId == _proposalData.OldProductId.ToString())
				{
					old_productPrice = data_p.ProductUserPrice ?? data_p.ProductPriceUsd;
				}
			}
		}

		CoreBase.Log($"before changes:{productPrice} {old_productPrice}");
		
		// Saved before Buy so that these fields already hold this offer while the purchase runs.
		LastOfferPrice = productPrice;
		LastOfferCurrency = currency;
		LastOfferID = _proposalData.ProposalId.ToString();
		InAppBilling.instance.Buy(_proposalData.ProductId, _proposalData.ProposalId, productPrice, currency);

		// Reports the selection with the slot position, the refresh click count and an offers
		// array built by the bank manager from the visible and sorted lists, then sends a
		// transaction event with both prices.
		BillingStatistics.BankWindowSelectEvent(_proposalData.ProposalId.ToString(), _position,
			Data.Get<int>("refreshClicksCount"), CoreBase.Game.BankManager.InitOffersArray(visibleOffers, sortedOffers));
		
		BillingStatistics.SendTransactionEvent_v2(_proposalData.ProposalId.ToString(),_position,productPrice,currency,old_productPrice);

		SoundManager.Instance.PlaySoundByName("purchase", String.Empty);
	}

	/// <summary>
	/// Claims a free offer through a server call. It does not use billing or the buy lock, so
	/// repeated clicks each send a request.
	/// </summary>
	public void GetClick()
	{
		CoreBase.Server.Bank.FreeOfferTransaction(_proposalData.ProposalId);
		SoundManager.Instance.PlaySoundByName("purchase", String.Empty);
	}

	/// <summary>
	/// Waits one frame at a time while billing is processing, then 5 more seconds, before unlocking
	/// the buy button. It runs on CoreBase.Game, so Clean does not stop it.
	/// </summary>
	public IEnumerator CheckBuyBtnLocker()
	{
		while (InAppBilling.instance.IsProcessing)
		{
			yield return null;
		}
		yield return new WaitForSeconds(5);
		_buyBtnLock = false;
	}
	
	#endregion
	
	/// <summary>
	/// Opens the full presents dialog for this proposal and passes it the same statistics context
	/// that BuyBtnClick uses, with empty lists when the panel data has none.
	/// </summary>
	public void FullListBtnClick()
	{
		Data.Set("fullListBtnClick", true);
		var panelData = new PanelData();
		panelData.Set("caption", Language.Bank_Dialog.Connected_Win_Name_Items);
		panelData.Set("proposal", _proposalData);
		panelData.Set("refreshClicksCount", Data.Get<int>("refreshClicksCount"));
		panelData.Set("sortedOffers", Data.Get<List<ProposalData>>("sortedOffers") ?? new List<ProposalData>());
		panelData.Set("visibleOffers", Data.Get<List<int>>("visibleOffers") ?? new List<int>());
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BankFullPresentsListDialog>(), panelData);
		SoundManager.Instance.PlaySoundByName("share", String.Empty);
	}

	/// <summary>
	/// Runs once per instance because of the _initialized guard. It sets the shared price and money
	/// texts, the type-specific fields and the present controls, then refreshes through
	/// ManualUpdate.
	/// </summary>
	public virtual void Initialize()
	{
		if (_initialized) return;

		_initialized = true;

		_items = new Dictionary<int, BankBonusItem>();
		
		MoneyValue = Helper.FormatNumberWithSeparator(_proposalData.Money);
		PriceText = GetProposalPriceById(_proposalData.ProductId);
		BuyBtnText = Language.Common.Buy;
		// Same free-trigger test as the constructor's prefab choice, so the free prefab always
		// gets the Claim label.
		if (_proposalData.Proposal == 0f && _proposalData.Type == ProposalType.Trigger)
		{
			BuyBtnText = Language.Common.Claim;
		}
		AdditionalPercentageText = Language.Bank_Dialog.SpecialBonus;
		AdditionalPercentage = _helper.GetAdditionalPercentageValue(_proposalData);
		// An IconId of None falls back to 1, giving "icon_1"; an IconId cast to 3 gives "icon_3".
		var iconId = _proposalData.IconId != ProposalIconId.None ? (int)_proposalData.IconId : 1;
		CoinsQuantityIcon = ("icon_" + iconId);
		OldPriceIsVisible = _proposalData.OldProductId > 0;
		// Uses the first bank product whose id matches OldProductId; if none matches, OldPriceText
		// keeps its previous value while OldPriceIsVisible is still true.
		if (_proposalData.OldProductId > 0)
		{
			foreach (var productData in CoreBase.Game.User.BankProduct)
			{
				if (productData.ProductId == _proposalData.OldProductId.ToString())
				{
					OldPriceText = productData.ProductPrice;
					break;
				}
			}
		}
		if (_proposalData.Type == ProposalType.Main)
		{
			InitUsualOffer();
		}
		else
		{
			FullListBtnText = Language.Bank_Dialog.ShowAllItems;
			RemainingTimeText = Language.Bank_Dialog.Remained;
			AdditionalGoldExists = _proposalData.AdditionalMoney > 0;
			AdditionalGoldText = Language.Bank_Dialog.BonusGold;
			AdditionalGoldValue = _helper.GetAdditionalGoldValue(_proposalData);
			// The remaining-time block is shown only when the proposal has a positive FinishTime.
			TimeEnable = _proposalData.FinishTime > 0;
			switch (_proposalData.Type)
			{
				case ProposalType.Sale:
					InitSaleOffer();
					break;
				case ProposalType.Special:
					InitSpecialOffer();
					break;
				case ProposalType.Trigger:
					InitTriggerOffer();
					break;
				case ProposalType.EventTrigger:
					InitEventTriggerOffer();
					break;
			}
		}
		ManualUpdate();
	}

	/// <summary>
	/// Stops the banner download coroutine through PanelManager, if one is set, so it cannot write
	/// into this control after cleanup.
	/// </summary>
	public override void Clean()
	{
		base.Clean();

		if (_downloadImageCoroutine != null)
		{
			PanelManager.Instance.StopCoroutine(_downloadImageCoroutine);
		}
		_downloadImageCoroutine = null;
	}

	private IEnumerator _downloadImageCoroutine;

	private Transform _content;

	private bool _lastContentVisible;

	private bool _initialized;

	/// <summary>
	/// Shows or hides the "Content" child and does the first setup lazily. It returns without
	/// action while there is no instance or no Content child.
	/// </summary>
	public void SetContentVisible(bool visible)
	{
		if (!Instance)
		{
			return;
		}

		if (!_content)
		{
			_content = Instance.transform.Find("Content");

			// Storing the opposite of the requested state makes the first call always apply
			// SetActive instead of being taken for a repeat.
			_lastContentVisible = !visible;
		}

		if (!_content)
		{
			return;
		}

		if (visible == _lastContentVisible)
		{
			return;
		}

		_lastContentVisible = visible;

		_content.gameObject.SetActive(visible);

		if (!visible)
		{
			return;
		}

		// Initialize is deferred until the content is first shown, so offers that stay hidden
		// never build their presents.
		if (!_initialized)
		{
			Initialize();

			Update();
		}

		// Runs on every change from hidden to visible, not only the first one.
		LoadImages();
	}

	/// <summary>
	/// Returns a copy of the presents without any entry whose ItemId matches the city-expansion
	/// present. The loop runs backwards so RemoveAt does not skip the element that moves into the
	/// freed index. For example, ItemIds [5, 9, 5] with the special present's ItemId 5 gives [9].
	/// </summary>
	protected virtual List<Data.PresentData> GetVisiblePresents()
	{
		var presents = new List<Data.PresentData>(_proposalData.Presents.List);

		for (int i = presents.Count - 1; i >= 0; --i)
		{
			Data.PresentData p = presents[i];
			if (CityBoostSkinPresent != null && CityBoostSkinPresent.ItemId == p.ItemId)
			{
				presents.RemoveAt(i);
			}
		}
		return presents;
	}

	/// <summary>
	/// Builds the bonus rows as HorizontalLayouts added to this control. The empty check uses the
	/// full list, so a proposal whose only present is the city-expansion one still gets the special
	/// control and one empty row.
	/// </summary>
	protected virtual void InitOfferPresents()
	{
		if (_proposalData.Presents.Count <= 0)
			return;

		if (CityBoostSkinPresent != null)
		{
			this.AddChild<BankSpecialItemControl>(new BankSpecialItemControl(CityBoostSkinPresent));

			this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(4));
		}

		int j = 0;
		var layout = this.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));
		_helper.AddPreSpacing(layout);

		var presents = GetVisiblePresents();

		// With 7 presents: the first six go into row one with mid spacing, and the sixth also gets
		// post spacing. Then a spacer layout holding an 8-unit vertical gap is added, and the
		// seventh present starts a new pre-spaced row. When the count is an exact multiple of six,
		// the loop ends with an empty pre-spaced row.
		for (int i = 0; i < presents.Count; i++)
		{
			Data.PresentData p = presents[i];
			BankBonusItem bankBonusItem = IoCSetup.Resolve<BankBonusItem>(p);
			layout.AddChild(bankBonusItem);
			++j;
			if (j % PRESENTS_COUNT_IN_LINE == 0)
			{
				_helper.AddPostSpacing(layout);
				layout = this.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));
				layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(DISTANCE_BETWEEN_BONUSES));
				layout = this.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));
				_helper.AddPreSpacing(layout);
			}
			else
				_helper.AddMidSpacing(layout);
		}
	}

	/// <summary>
	/// Updates the countdown text every frame for all types except Main.
	/// </summary>
	protected override void FrameUpdate()
	{
		base.FrameUpdate();

		if (_proposalData.Type == ProposalType.Main)
		{
			return;
		}
		RemainingTime = Helper.SecondsToString(_proposalData.RemainingTime, " ");
	}

	/// <summary>
	/// Shows the gold-only warning with the total of base money and percentage bonus money, for
	/// example 1000 + 200 formatted as 1200 with separators.
	/// </summary>
	protected void InitWarningMessage()
	{
		ShowWarningMessage = true;
		Message = Language.Bank_Dialog.ThisOfferOnlyConsistsOfGold;
		TotalSum = Helper.FormatNumberWithSeparator(_proposalData.Money + _proposalData.AdditionalPercentageMoney);
	}

	private const string FreeOfferPrefabName = "BankPanel/TriggerOffer/BankTriggerFreeOfferItem";

	protected virtual void ManualUpdate()
	{
		Update();
	}

	/// <summary>
	/// Wraps the description and the formatted amount in bracketed color tags, each closed by
	/// "[-]", giving the description followed by " x" and the amount.
	/// </summary>
	protected virtual string GetHintText(Data.PresentData presentData)
	{
		return
			"[C1C1BF]" + GetPresentDescription(presentData) +
			"[-][909BB0] x" + Helper.FormatNumberWithSeparator(presentData.Value) + "[-]";
	}

	/// <summary>
	/// Builds the display name of a present. Resource and Material presents with an unlisted
	/// subtype fall through to the empty string after the switch, and unlisted present types return
	/// their enum name.
	/// </summary>
	public static string GetPresentDescription(Data.PresentData present)
	{
		switch (present.Type)
		{
			case PresentType.Experience:
				return Language.Common.Experience;
			case PresentType.Gold:
				return Language.Common.Gold;
			case PresentType.Item:
				return Language.Items.Name[present.ItemId];
			case PresentType.Resource:
				switch (present.Resource)
				{
					case ResourceType.Wood:
						return Language.Common.Wood;
					case ResourceType.Stone:
						return Language.Common.Stone;
					case ResourceType.Metal:
						return Language.Common.Metal;
					case ResourceType.Food:
						return Language.Common.Food;
					case ResourceType.Silver:
						return Language.Common.Silver;
				}
				break;
			case PresentType.Unit:
			{
				
				var unitName = DataHelper.GetUnitName(present.UnitId);
				if (string.IsNullOrEmpty(unitName))
				{
					// When no unit name is found by the unit id, the name falls back to the
					// dictionary entry for the unit id.
					unitName = CoreBase.Game.Dictionary.Units[present.UnitId].Name;
				}
				return unitName;
			}
			case PresentType.Material:
				switch (present.MaterialClassType)
				{
					// Material names close a color opened earlier with "[-]", then add the class
					// color and the localized class name in parentheses.
					case MaterialClassType.Legendary:
						return Language.Materials.Name[present.MaterialId]
						       + "[-] "
						       + colorsHelper.GetLegendaryColor() + "("
						       + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType]
						       + ")";
					case MaterialClassType.Epic:
						return Language.Materials.Name[present.MaterialId]
						       + "[-] "
						       + colorsHelper.GetEpicColor() + "("
						       + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType]
						       + ")";
					case MaterialClassType.Magic:
						return Language.Materials.Name[present.MaterialId]
						       + "[-] "
						       + colorsHelper.GetMagicColor() + "("
						       + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType]
						       + ")";
					case MaterialClassType.Unusual:
						return Language.Materials.Name[present.MaterialId]
						       + "[-] "
						       + colorsHelper.GetUnusualColor() + "("
						       + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType]
						       + ")";
					case MaterialClassType.Usual:
						return Language.Materials.Name[present.MaterialId]
						       + "[-] "
						       + colorsHelper.GetUsualColor() + "("
						       + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType]
						       + ")";
					case MaterialClassType.Simple:
						return Language.Materials.Name[present.MaterialId]
						       + "[-] "
						       + colorsHelper.GetSimpleColor() + "("
						       + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType]
						       + ")";
				}
				break;
			case PresentType.Vip:
				return Language.Bank_Dialog.VipPoints;
			case PresentType.LoyaltyPoints:
				return Language.Common.PointsOfLoyalty;
			case PresentType.ValourPoints:
				return Language.Common.PointsOfValour;
			default:
				return present.Type.ToString();
		}
		return string.Empty;
	}

	private void ItemClickHandler()
	{
	}
	/// <summary>
	/// Virtual so subclasses can change the free label that InitUsualOffer sets.
	/// </summary>
	protected virtual string GetFreeLabelText()
	{
		return Language.Common.FreeOfCharge;
	}
	/// <summary>
	/// Sets up a Main offer. Only the first present is described and given an icon, either a
	/// built-in sprite path or a texture loaded from an item, unit or material icon.
	/// </summary>
	private void InitUsualOffer()
	{
		AdditionalMoney = Helper.FormatNumberWithSeparator(_proposalData.AdditionalMoney);
		FreeLabel = GetFreeLabelText();
        PresentExists = _proposalData.Presents != null && _proposalData.Presents.Count > 0;
		AdditionalMoneyExist = _proposalData.AdditionalMoney > 0;
		Title = Language.Bank_Dialog.BestOfferForWiseJarl;
		// Additional money moves the money label from y -54 up to -42.
		MoneyValuePosition = _proposalData.AdditionalMoney > 0 ? new Vector2(30, -42) : new Vector2(30, -54);
		if (PresentExists)
		{
            if (_proposalData.Presents == null)
            {
                return;
            }
			
			Data.PresentData present = _proposalData.Presents[0];
			switch (present.Type)
			{
				case PresentType.Experience:
					PresentDescription = Language.Common.Experience;
					NotURLImage = true;
					NotURLImagePath = "icon_01_xp";
					break;
				case PresentType.Gold:
					PresentDescription = Language.Common.Gold;
					NotURLImage = true;
					NotURLImagePath = "resource_gold";
					break;
				case PresentType.Item:
					PresentDescription = Language.Items.Name[present.ItemId];
					SetImage(PresentIconProperty, CoreBase.Game.Dictionary.Items[present.ItemId].IconURL);
					break;
				case PresentType.Resource:
					// NotURLImage is set before the inner switch, so an unlisted resource type
					// keeps the built-in image flag without changing the path or the description.
					NotURLImage = true;
					switch (present.Resource)
					{
					case ResourceType.Wood:
						PresentDescription = Language.Common.Wood;
						NotURLImagePath = "icon_18_wood_production";
						break;
					case ResourceType.Stone:
						PresentDescription = Language.Common.Stone;
						NotURLImagePath = "icon_19_stone_production";
						break;
					case ResourceType.Metal:
						PresentDescription = Language.Common.Metal;
						NotURLImagePath = "icon_20_metal_production";
						break;
					case ResourceType.Food:
						PresentDescription = Language.Common.Food;
						NotURLImagePath = "icon_17_food_production";
						break;
					case ResourceType.Silver:
						PresentDescription = Language.Common.Silver;
						NotURLImagePath = "icon_21_silver_production";
						break;
					}
					break;
				case PresentType.Unit:
					PresentDescription = DataHelper.GetUnitName(present.UnitId);
					SetImage(PresentIconProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[present.UnitId]));
					break;
				case PresentType.Material:
					PresentDescription = Language.Materials.Name[present.MaterialId].ToString();
					SetImage(PresentIconProperty, CoreBase.Game.Dictionary.Materials[present.MaterialId].Icon);
					break;
				case PresentType.Vip:
					PresentDescription = Language.Bank_Dialog.VipPoints;
					NotURLImage = true;
					NotURLImagePath = "icon_75_vip_points";
					break;
				default:
					PresentDescription = present.Type.ToString();
					break;
			}
		}
	}
	
	/// <summary>
	/// Sets up a Sale offer. It looks up the old price again like Initialize does, and leaves the
	/// title to SetTitleForPackageOffer.
	/// </summary>
	private void InitSaleOffer()
	{
        SaleOut = Language.Bank_Dialog.SpecialOffer;
		OldPriceIsVisible = _proposalData.OldProductId > 0;
		OldPriceTitle = Language.Bank_Dialog.OldPrice;
		SetTitleForPackageOffer();
        if (_proposalData.OldProductId > 0)
		{
			foreach (Data.ProductData productData in CoreBase.Game.User.BankProduct)
			{
				if (productData.ProductId == _proposalData.OldProductId.ToString())
				{
					OldPriceText = productData.ProductPrice;
					break;
				}
			}
		}
		InitOfferPresents();
	}

	/// <summary>
	/// Empty in this class, so Sale offers keep an unset Title unless a subclass overrides it.
	/// </summary>
	protected virtual void SetTitleForPackageOffer()
	{
		
	}
	
	private void InitSpecialOffer()
	{
		// Looks up the title by the lowercased current language, so "EN" reads key "en". If that
		// key is missing, the product id is shown as the title.
		Title = _proposalData.Titles.ContainsKey(LanguageInitializer.currentLang.ToLower()) ? _proposalData.Titles[LanguageInitializer.currentLang.ToLower()] : _proposalData.ProductId.ToString();
		InitOfferPresents();
	}
	
	private void InitTriggerOffer()
	{
		Title = _proposalData.Titles.ContainsKey(LanguageInitializer.currentLang.ToLower()) ? _proposalData.Titles[LanguageInitializer.currentLang.ToLower()] : _proposalData.ProductId.ToString();
        InitOfferPresents();
	}
	
	private void InitEventTriggerOffer()
	{
		Title = _proposalData.Titles.ContainsKey(LanguageInitializer.currentLang.ToLower()) ? _proposalData.Titles[LanguageInitializer.currentLang.ToLower()] : _proposalData.ProductId.ToString();
		InitOfferPresents();
	}
	
	/// <summary>
	/// Downloads the banner only when no download is running and no texture is loaded yet. The
	/// banner is shown while loading and stays visible only if the callback receives a non-null
	/// result. A missing proposal or empty URL hides it.
	/// </summary>
	private void UpdateBannerImage()
	{
		if (_downloadImageCoroutine != null || BannerImage != null)
		{
			return;
		}
		if (_proposalData == null || string.IsNullOrEmpty(_proposalData.ImgUrl))
		{
			BannerImageVisible = false;
			return;
		}
		BannerImageVisible = true;

		Helper.LoadWebTexture(_proposalData.ImgUrl, BannerImageProperty, (d) =>
		{
			BannerImageVisible = d != null;
		}, this);
	}
	
	/// <summary>
	/// Returns the display price of the first bank product with this id, or "0" when none matches.
	/// </summary>
	private string GetProposalPriceById(string id)
	{
		List<Data.ProductData> productData = CoreBase.Game.User.BankProduct;
		for (int i = 0; i < productData.Count; i++)
		{
			Data.ProductData item = productData[i];
			if (item.ProductId == id)
			{
				return item.ProductPrice;
			}
		}
		return "0";
	}
    
	/// <summary>
	/// Refreshes the banner, then asks each BankBonusItem two levels down to update its image. This
	/// matches the rows built by InitOfferPresents, where items sit inside HorizontalLayouts; a
	/// BankBonusItem added directly to this control would not be reached.
	/// </summary>
	protected void LoadImages()
	{
		UpdateBannerImage();
		for (int childIndex = 0; childIndex < ChildCount; childIndex++)
		{
			DynamicControl child = GetChild(childIndex);
			for (int childChildIndex = 0; childChildIndex < child.ChildCount; childChildIndex++)
			{
				BankBonusItem bankBonusItem = child.GetChild(childChildIndex) as BankBonusItem;
				if (bankBonusItem == null)
				{
					continue;
				}
				bankBonusItem.UpdateImage();
			}
		}
	}
}
