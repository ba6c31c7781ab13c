/*
 * Bindable list cell for one game item. SetItem stores the item, keeps a handler on
 * ItemManager.ItemsChanged while an item is set, and UpdateData fills the title, description,
 * count and icon from localization and user data. Use runs an optional validator, then a fixed
 * chain of special cases that may open a dialog and stop, and only then raises UseClick.
 * MassiveUse runs similar checks and opens a bulk-use panel whose callback lets UseClick
 * subscribers claim the request or else sends it to the server. A long-tap slider is filled and
 * drained by coroutines; every start stops both before launching one, so only one runs at a time.
 */
using UnityEngine;
using EZData;
using System;
using DictionaryInfo;
using System.Collections.Generic;

public class BaseItem : DynamicControl
{
    /// <summary>
    /// Five distinct context codes, numbered 1 to 5.
    /// </summary>
    public const int SHOP_STATE = 1;
    public const int INVENTORY_STATE = 2;
    public const int RESOURCE_STATE = 3;
    public const int ALLIANCE_MARKET_STATE = 4;
    public const int ALLIANCE_SPEEDUP_STATE = 5;

    /// <summary>
    /// Seconds the drain coroutine takes to empty a full slider. Filling uses 1 second, so draining
    /// runs about four times faster.
    /// </summary>
    private const float LONGTAP_SLIDER_CLEAR_PROCESS = 0.25f;

    /// <summary>
    /// True while ItemsChangedHandler is attached through SetItem, so repeated SetItem calls with
    /// non-null items do not attach it twice.
    /// </summary>
    private bool _subscribed;
    /// <summary>
    /// Resolved lazily in RectChanged and kept for later calls. It stays null for as long as
    /// resolution yields nothing.
    /// </summary>
    protected IBaseItemHelper _helper;

    /// <summary>
    /// Handles of the running fill and drain coroutines, kept so they can be stopped. Each is null
    /// when its coroutine is not running.
    /// </summary>
    private Coroutine _longTapProcessCoroutine;
    private Coroutine _longTapClearingProcessCoroutine;

    /// <summary>
    /// Raised with a UseItemData once a use passes all checks. A subscriber can set Result to claim
    /// the request.
    /// </summary>
    public event ParameterHandler<UseItemData> UseClick;

    /// <summary>
    /// Carries one use request to UseClick subscribers. Result is the only member they can change,
    /// and FireUseClick returns it to its caller.
    /// </summary>
    public class UseItemData
    {
        /// <summary>
        /// The defaults describe a single use without real-money payment.
        /// </summary>
        public UseItemData(Item item, bool money = false, int count = 1)
        {
            Item = item;
            Money = money;
            Count = count;
        }

        public Item Item { get; private set; }
        public bool Money { get; private set; }
        public int Count { get; private set; }

        public bool Result { get; set; }
    }

    public BaseItem(string prefabName = "GameItem")
        : base(prefabName)
    {
        // With this on, UpdateData fetches the icon every time the item or its data refresh.
        AutoLoadImage = true;
    }

    /// <summary>
    /// Предмет.
    /// </summary>
    public Item Item { get; private set; }

    /// <summary>
    /// Проверка возможности использованич вещи.
    /// </summary>
    public IItemActionValidator ActionValidator { get; set; }

    /// <summary>
    /// Автоматическая загрузка картинки при присвоении предмета.
    /// </summary>
    public bool AutoLoadImage { get; set; }

    #region Properties

    #region ItemCountTitile

    /// <summary>
    /// Each bindable value pairs a read-only Property object with a plain property that only
    /// forwards GetValue and SetValue to it, so the two always hold the same value.
    /// </summary>
    private readonly Property<string> _privateItemCountTitileProperty = new Property<string>();

    public Property<string> ItemCountTitileProperty
    {
        get
        {
            return _privateItemCountTitileProperty;
        }
    }

    /// <summary>
    /// Текст для титла количества итемов.
    /// </summary>
    public string ItemCountTitile
    {
        get
        {
            return ItemCountTitileProperty.GetValue();
        }
        set
        {
            ItemCountTitileProperty.SetValue(value);
        }
    }
    #endregion //ItemCountTitile

    #region Count начало

    private readonly Property<int> _privateCountProperty = new Property<int>();

    public Property<int> CountProperty
    {
        get
        {
            return _privateCountProperty;
        }
    }

    /// <summary>
    /// Количество итемов у пользователя.
    /// </summary>
    public int Count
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
    #endregion //Count

    #region CountValue

    private readonly Property<string> _privateCountValueProperty = new Property<string>();

    public Property<string> CountValueProperty
    {
        get
        {
            return _privateCountValueProperty;
        }
    }

    /// <summary>
    /// Текстовое представление показываемое количество.
    /// </summary>
    public string CountValue
    {
        get
        {
            return CountValueProperty.GetValue();
        }
        set
        {
            CountValueProperty.SetValue(value);
        }
    }
    #endregion //CountValue

    #region Название итема
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }

    /// <summary>
    /// Название итема
    /// </summary>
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
    #endregion //Название итема

    #region Where to use

    private readonly Property<string> _privateUseFromStoreProperty = new Property<string>();

    public Property<string> UseFromStoreProperty
    {
        get
        {
            return _privateUseFromStoreProperty;
        }
    }

    /// <summary>
    /// Указывает где можно использовать товар, в магазине или в сумке или то и там.
    /// </summary>
    public string UseFromStore
    {
        get
        {
            return UseFromStoreProperty.GetValue();
        }
        set
        {
            UseFromStoreProperty.SetValue(value);
        }
    }
    #endregion //Where to use

    #region Description деревенское название товара

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }

    /// <summary>
    /// деревенское название товара
    /// </summary>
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
    #endregion //Description деревенское название товара

    #region State отображаемое состояние итема в наборе

    private readonly Property<int> _privateStateProperty = new Property<int>();

    public Property<int> StateProperty
    {
        get
        {
            return _privateStateProperty;
        }
    }

    /// <summary>
    /// отображаемое состояние итема в наборе
    /// </summary>
    public int State
    {
        get
        {
            return StateProperty.GetValue();
        }
        set
        {
            StateProperty.SetValue(value);
        }
    }
    #endregion //State отображаемое состояние итема в наборе

    #region SuitableMarkVisibleProperty

    private readonly Property<bool> _privateSuitableMarkVisibleProperty = new Property<bool>();

    public Property<bool> SuitableMarkVisibleProperty
    {
        get
        {
            return _privateSuitableMarkVisibleProperty;
        }
    }

    /// <summary>
    /// Видимость метки подходит.
    /// </summary>

    public bool SuitableMarkVisible
    {
        get
        {
            return SuitableMarkVisibleProperty.GetValue();
        }
        set
        {
            SuitableMarkVisibleProperty.SetValue(value);
        }
    }
    #endregion //SuitableMarkVisibleProperty

    #region IMAGE

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    public Property<Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }

    /// <summary>
    /// Картинка итема которая будет использоваться для отображения итема в списках
    /// Почемуто при использовании сетера был один баг точно не знаю в каком месте
    /// Поэтому было решено использовать для этого Load
    /// </summary>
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
    #endregion //IMAGE

    #region SelectedProperty

    private readonly Property<bool> _privateSelectedProperty = new Property<bool>();

    public Property<bool> SelectedProperty
    {
        get
        {
            return _privateSelectedProperty;
        }
    }

    /// <summary>
    /// Выделен ли текущий итем.
    /// </summary>
    public bool Selected
    {
        get
        {
            return SelectedProperty.GetValue();
        }
        set
        {
            SelectedProperty.SetValue(value);
        }
    }
    #endregion //SelectedProperty

    #region CountNumberVisible

    private readonly Property<bool> _privateCountNumberVisibleProperty = new Property<bool>();

    public Property<bool> CountNumberVisibleProperty
    {
        get
        {
            return _privateCountNumberVisibleProperty;
        }
    }

    /// <summary>
    /// Видимость количества итемов у пользователя.
    /// </summary>
    public bool CountNumberVisible
    {
        get
        {
            return CountNumberVisibleProperty.GetValue();
        }
        set
        {
            CountNumberVisibleProperty.SetValue(value);
        }
    }
    #endregion //CountNumberVisible

    #region CompetitionBonus

    private readonly Property<bool> _privateCompetitionBonusProperty = new Property<bool>();

    public Property<bool> CompetitionBonusProperty
    {
        get
        {
            return _privateCompetitionBonusProperty;
        }
    }

    /// <summary>
    /// В магазине показывает, что предмет участвует в конкурсе.
    /// </summary>
    public bool CompetitionBonus
    {
        get
        {
            return CompetitionBonusProperty.GetValue();
        }
        set
        {
            CompetitionBonusProperty.SetValue(value);
        }
    }
    #endregion //CompetitionBonus

    #region CompetitionBonusValue

    private readonly Property<string> _privateCompetitionBonusValueProperty = new Property<string>();

    public Property<string> CompetitionBonusValueProperty
    {
        get
        {
            return _privateCompetitionBonusValueProperty;
        }
    }

    /// <summary>
    /// Текст под кнопкой With bonus с информацией о количестве бонуса.
    /// </summary>
    public string CompetitionBonusValue
    {
        get
        {
            return CompetitionBonusValueProperty.GetValue();
        }
        set
        {
            CompetitionBonusValueProperty.SetValue(value);
        }
    }
    #endregion //CompetitionBonusValue

    #region BuyButtonPosition

    private readonly Property<Vector3> _privateBuyButtonPositionProperty = new Property<Vector3>();

    public Property<Vector3> BuyButtonPositionProperty
    {
        get
        {
            return _privateBuyButtonPositionProperty;
        }
    }

    /// <summary>
    /// Позиция кнопки покупки итема.
    /// </summary>
    public Vector3 BuyButtonPosition
    {
        get
        {
            return BuyButtonPositionProperty.GetValue();
        }
        set
        {
            BuyButtonPositionProperty.SetValue(value);
        }
    }
    #endregion //BuyButtonPosition

    #region PricePosition

    private readonly Property<Vector3> _privatePricePositionProperty = new Property<Vector3>();

    public Property<Vector3> PricePositionProperty
    {
        get
        {
            return _privatePricePositionProperty;
        }
    }

    /// <summary>
    /// Позиция цены итема.
    /// </summary>
    public Vector3 PricePosition
    {
        get
        {
            return PricePositionProperty.GetValue();
        }
        set
        {
            PricePositionProperty.SetValue(value);
        }
    }
    #endregion //PricePosition

    #region MassiveActionAvailable

    private readonly Property<bool> _privateMassiveActionAvailableProperty = new Property<bool>();

    public Property<bool> MassiveActionAvailableProperty
    {
        get
        {
            return _privateMassiveActionAvailableProperty;
        }
    }

    /// <summary>
    /// Доступно ли массовое выполнение для предмета.
    /// </summary>
    public bool MassiveActionAvailable
    {
        get
        {
            return MassiveActionAvailableProperty.GetValue();
        }
        set
        {
            MassiveActionAvailableProperty.SetValue(value);
        }
    }
    #endregion //MassiveActionAvailable

    /// <summary>
    /// With no validator, the checks run at once as if validation had passed. Otherwise ValidateUse
    /// receives UseValided as its callback, so the rest may run later.
    /// </summary>
    public virtual void Use()
    {
        if (ActionValidator != null)
        {
            ActionValidator.ValidateUse(Item, UseValided);
        }
        else
        {
            UseValided(true);
        }
    }

    /// <summary>
    /// Runs the special cases in a fixed order. Each one returns true once it has shown its own
    /// dialog or taken over, and that ends the chain. UseClick is raised as a non-money single use
    /// only when none of them did and the hero-set check passes. Nothing happens for a failed
    /// validation or while the panel is being cleaned.
    /// </summary>
    protected virtual void UseValided(bool result)
    {
        if (!result)
        {
            return;
        }

        if (IsPanelCleaning)
        {
            return;
        }

        if (UseRefreshAllianceTasks())
        {
            return;
        }

        if (UseCitySkin())
        {
            return;
        }

        if (UseBoostItem()) return;

        if (UseReturnToKingdomItem()) return;

        if (!CheckPointsForSet()) return;

        FireUseClick(false);
    }

    /// <summary>
    /// Blocks hero-set items once the current hero's set points reach RequeredPoints of the
    /// HeroSets entry looked up by the dictionary's own Count. In that case an alert is shown and
    /// false is returned. Every other item type passes.
    /// </summary>
    protected bool CheckPointsForSet()
    {
        bool result = true;
        if (Item.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.HeroSets && CoreBase.Game.User.CurrentCity.Hero.SetsPoints >= CoreBase.Game.Dictionary.HeroSets[CoreBase.Game.Dictionary.HeroSets.Count].RequeredPoints)
        {
            result = false;
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouAlreadyUnlockedMaximumSlots, PanelManager.Back, Language.Common.Close);
        }
        return result;
    }

    /// <summary>
    /// Returns false for other item types and true on every path for the return-to-kingdom item.
    /// Without a phantom city, the player is told they are in their home kingdom. If the city can
    /// move, a confirmation plays a sound, closes all panels and sends the return request.
    /// Otherwise the relocation conditions dialog opens, and its callback runs this method again so
    /// the checks repeat.
    /// </summary>
    private bool UseReturnToKingdomItem()
    {
        if (Item.Type != Braredex.Vikings.Server.API.Dictionary.ItemType.ReturnToKingdomItem) return false;

        if (CoreBase.Game.User.CurrentCity.CityPhantom == null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.YouCannotPerformActionWhileBeingInYourHomeKingdom, PanelManager.Back, Language.Common.Close);
            return true;
        }

        if (CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
        {
            var accept = Language.Common.Yes;
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.AreYouSureWantReturnYourTownBackYourHomeKingdom, () =>
                {
                    SoundManager.Instance.PlaySoundByName("city_moved");
                    PanelManager.CloseAll();
                    CoreBase.Server.City.ReturnKingdomCityBattle(CoreBase.Game.User.CurrentCityId, CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, false);
                }, accept, PanelManager.Back, Language.Common.Noo);
        }
        else
        {
            PanelManager.OpenCityRelocationConditionsDialog(new Point(), p =>
                {
                    UseReturnToKingdomItem();
                });
        }

        return true;
    }

    private bool UseRefreshAllianceTasks()
    {
        // Looks up the alliance-join item by type and compares ids, so only that one item is
        // handled here.
        var ClanMembershipItem = DataHelper.GetItemInfo(Braredex.Vikings.Server.API.Dictionary.ItemType.AllianceJoin, false);
        if (Item.Id != ClanMembershipItem.Id)
            return false;

        // Without an alliance, the player must confirm. Yes goes back and still raises UseClick;
        // No only goes back. Returning true stops the chain either way, while an alliance member
        // falls through with false.
        if (CoreBase.Game.User.Alliance == null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Message.PlayerNotInClanButUseClanItem, Language.Items.Name[Item.Id]),
                                         () =>
                                             {
                                                 PanelManager.Back();
                                                 FireUseClick(false);
                                             }, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
            return true;
        }

        return false;
    }

    private bool UseCitySkin()
    {
        // The dialog appears only for a city-skin item whose skin differs from the active one.
        // With no active skin, or with the same skin, the chain continues.
        if (Item.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.CitySkin
            && CoreBase.Game.User.CurrentCity.BoostSkin != null
            && CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id != Item.Value)
        {
            PanelManager.ShowHasAlreadyActivatedBoostDialog(Item, () =>
                {
                    // Confirming invokes UseClick directly, so any Result set by a subscriber is
                    // not read here.
                    if (this.UseClick != null)
                        this.UseClick(new UseItemData(this.Item));
                });
            SoundManager.Instance.PlaySoundByName("click_base");
            return true;
        }

        return false;
    }

    private bool UseBoostItem()
    {
        // The boost type is computed before the check because the activation dialog needs it.
        // Confirming that dialog raises UseClick.
        var boostType = DataHelper.ItemTypeToBoostType(Item.Type);
        if (DataHelper.HasToReActiveBoost(Item))
        {
            PanelManager.ShowActivateBoostDialog(Item, boostType, () => { FireUseClick(false); });
            SoundManager.Instance.PlaySoundByName("click_base");
            return true;
        }
        return false;
    }

    public GameObject InnerContent
    {
        get
        {
            // Looks up the child named Background once and caches it. Under Unity's object truth
            // test a destroyed cached object counts as missing, so it is looked up again while
            // Instance exists. Before Instance exists this returns null.
            if (!_innerContent && Instance)
            {
                _innerContent = Instance.transform.Find("Background").gameObject;
            }
            return _innerContent;
        }
    }
    private GameObject _innerContent;

    /// <summary>
    /// Метод добавляющий в список еще один итем.
    /// </summary>
    /// <param name="item"></param>
    public virtual void SetItem(Item item)
    {
        Item = item;
        // Subscribes only on the first non-null item and unsubscribes only when clearing after a
        // subscription, so moving from one item to another keeps a single handler. UpdateData runs
        // in both cases, so clearing also blanks the icon.
        if (item != null)
        {
            if (!_subscribed)
            {
                CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
            }

            _subscribed = true;
        }
        else
        {
            if (_subscribed)
            {
                CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
            }

            _subscribed = false;
        }

        UpdateData();
    }

    /// <summary>
    /// Метод который загружает картинку для итема.
    /// </summary>
    public virtual void LoadImage()
    {
        // Without an item there is no icon URL, so nothing loads.
        if (Item == null)
        {
            return;
        }

        SetImage(ImageProperty, Item.IconURL, false);
    }

    public override void Clean()
    {
        base.Clean();

        // Detaches the item-change handler, cancels any pending wait registered under this
        // instance's hash-code key, and drops the validator.
        CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;

        Helper.StopWait("ShopItem.LoadImage." + GetHashCode());

        ActionValidator = null;
    }

    /// <summary>
    /// Метод в котором создаються контроллы, переопределить в наследнике.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        // Count is shown by default. UpdateData then fills the controls for whatever item is
        // already set.
        CountNumberVisible = true;

        UpdateData();
    }

    /// <summary>
    /// Метод обновляющий все данные.
    /// </summary>
    protected virtual void UpdateData()
    {
        // The pending wait for this instance is cancelled and the icon is cleared before the null
        // check. This way a reused cell never keeps the previous picture, even when the new item
        // is null.
        Helper.StopWait("ShopItem.LoadImage." + GetHashCode());

        SetImage(ImageProperty, null, false);

        if (Item == null)
        {
            return;
        }

        Title = Language.Items.Name[Item.Id];
        // Only inside the editor does an empty localized name fall back to the internal item name,
        // marked with a leading plus sign.
        if (UnityEngine.Application.isEditor && string.IsNullOrEmpty(Title))
        {
            Title = "+" + Item.Name;
        }
        ItemCountTitile = Language.Items_Store_Dialog.PlayerHas2;
        Description = Language.Items.Description_tech[Item.Id];
        // Count and its text are refreshed before the optional icon load, and button positions are
        // set last.
        UpdateUserData();

        if (AutoLoadImage)
        {
            LoadImage();
        }

        UpdateButtonsPosition();
    }

    /// <summary>
    /// Метод обновляющий информацию о числе итемов и возможности применения.
    /// </summary>
    protected virtual void UpdateUserData()
    {
        if (Item == null)
        {
            return;
        }

        var itemData = DataHelper.GetUserItem(Item.Id);
        // An item the user does not own gives a count of 0 rather than failing. CountValue is that
        // same number passed through FormatNumberWithSeparator.
        Count = itemData != null ? itemData.Count : 0;
        CountValue = Helper.FormatNumberWithSeparator(Count);

        UpdateButtonsPosition();
    }

    protected virtual void UpdateButtonsPosition()
    {
        // Fixed local positions for this layout. The method is virtual, and both UpdateData and
        // UpdateUserData call it, so a count refresh also resets the positions.
        BuyButtonPosition = new Vector3(342, -71, 0);
        PricePosition = new Vector3(121, -74, 0);
    }

    /// <summary>
    /// Метод сработующий при изменении числа итемов в сумке.
    /// </summary>
    /// <param name="list"></param>
    protected virtual void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        // ItemsChanged passes the ids of changed items. A cell whose item is not among them skips
        // the refresh, and even a match updates only the count, not the title or image.
        if (Item == null ||
           !list.Contains(Item.Id))
        {
            return;
        }

        UpdateUserData();
    }

    #region Event Handlers

    protected override void RectChanged()
    {
        base.RectChanged();

        // Resolution is retried on each rect change until it yields a helper. From then on the
        // helper receives this cell on every change.
        if (_helper == null)
            _helper = IoCSetup.Resolve<IBaseItemHelper>();

        if (_helper != null)
            _helper.RectChange(this);
    }

    /// <summary>
    /// Returns the Result a subscriber set, or false when no one listens. MassiveUseHandler treats
    /// false as unhandled and calls the server itself.
    /// </summary>
    protected bool FireUseClick(bool money, int count = 1)
    {
        if (UseClick != null)
        {
            var data = new UseItemData(Item, money, count);
            UseClick(data);
            return data.Result;
        }

        return false;
    }

    #endregion //Event Handlers

    #region Overrides of DynamicControl

    public override void Pooled()
    {
        // Drops all UseClick subscribers and clears the item. Clearing also detaches the
        // item-change handler and blanks the icon through UpdateData, so a pooled cell keeps
        // nothing from its last use.
        base.Pooled();

        UseClick = null;
        SetItem(null);
    }

    #endregion //Overrides of DynamicControl

    #region LongTapSliderValue

    private readonly Property<float> _privateLongTapSliderValueProperty = new Property<float>();

    public Property<float> LongTapSliderValueProperty
    {
        get
        {
            return _privateLongTapSliderValueProperty;
        }
    }

    public float LongTapSliderValue
    {
        get
        {
            return LongTapSliderValueProperty.GetValue();
        }
        set
        {
            // Visibility follows the value: anything above 0 shows the slider, and 0 or below
            // hides it, so draining past zero hides it.
            LongTapSliderVisibility = value > 0;

            LongTapSliderValueProperty.SetValue(value);
        }
    }

    #endregion //LongTapSliderValue

    #region LongTapSliderVisibility

    private readonly Property<bool> _privateLongTapSliderVisibilityProperty = new Property<bool>();

    public Property<bool> LongTapSliderVisibilityProperty
    {
        get
        {
            return _privateLongTapSliderVisibilityProperty;
        }
    }

    public bool LongTapSliderVisibility
    {
        get
        {
            return LongTapSliderVisibilityProperty.GetValue();
        }
        set
        {
            LongTapSliderVisibilityProperty.SetValue(value);
        }
    }
    #endregion //LongTapSliderVisibility

    #region LongTapSliderPosition

    private readonly Property<Vector3> _privateLongTapSliderPositionProperty = new Property<Vector3>();

    public Property<Vector3> LongTapSliderPositionProperty
    {
        get
        {
            return _privateLongTapSliderPositionProperty;
        }
    }

    public Vector3 LongTapSliderPosition
    {
        get
        {
            return LongTapSliderPositionProperty.GetValue();
        }
        set
        {
            LongTapSliderPositionProperty.SetValue(value);
        }
    }
    #endregion //LongTapSliderPosition

    public void MassiveLongTapBegin(object sender)
    {
        // The fill starts before the sender is checked, so it runs even when the sender is not a
        // GameObject. The slider is then placed at the local position of the button widget's
        // parent.
        StartLongTapCoroutine();
        var buttonGameOject = sender as GameObject;
        if (buttonGameOject == null) return;
        LongTapSliderPosition = buttonGameOject.GetComponent<UIWidget>().transform.parent.localPosition;
    }

    public void MassiveLongTapEnd(object sender)
    {
        // Releasing the tap drains the slider from wherever it stopped.
        StartLongTapClearingCoroutine();
    }

    private void StartLongTapCoroutine()
    {
        // Resetting to 0 also hides the slider. Both coroutines are stopped before the new one
        // starts.
        LongTapSliderValue = 0;
        StopLongTapCoroutine();
        StopLongTapClearingCoroutine();
        // Coroutines run on the PanelManager instance, not on this control.
        _longTapProcessCoroutine = PanelManager.Instance.StartCoroutine(ProceedLongTapAnimation());
    }

    protected void StartLongTapClearingCoroutine(bool immediately = false)
    {
        StopLongTapCoroutine();
        StopLongTapClearingCoroutine();
        // Immediate draining uses 0.01 seconds, so at 60 frames per second one step of about 1.67
        // empties a full slider in a single frame. Otherwise draining takes
        // LONGTAP_SLIDER_CLEAR_PROCESS.
        _longTapClearingProcessCoroutine = PanelManager.Instance.StartCoroutine(ProceedLongTapAnimation(false, immediately ? 0.01f : LONGTAP_SLIDER_CLEAR_PROCESS));
    }

    private void StopLongTapClearingCoroutine()
    {
        if (_longTapClearingProcessCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_longTapClearingProcessCoroutine);
            _longTapClearingProcessCoroutine = null;
        }
    }

    private void StopLongTapCoroutine()
    {
        if (_longTapProcessCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_longTapProcessCoroutine);
            _longTapProcessCoroutine = null;
        }
    }

    /// <summary>
    /// Moves the slider each frame by one frame's share of the total time. accum sums timeScale
    /// divided by deltaTime and frames counts frames, so accum / frames is the average rate so far.
    /// timeleft starts at 0 and only decreases, so a step applies on every frame. Example: at a
    /// steady 60 frames per second with time 1, step is 1/60 and a fill passes 1 after about 60
    /// frames. With time 0.25, each step is 4/60 and a drain from 1 takes about 15 frames.
    /// </summary>
    private System.Collections.IEnumerator ProceedLongTapAnimation(bool increment = true, float time = 1f)
    {
        var accum = 0.0f;
        var frames = 0;
        var timeleft = 0.0f;
        while (true)
        {
            timeleft -= Time.deltaTime;
            accum += Time.timeScale / Time.deltaTime;
            ++frames;
            if (timeleft <= 0.0)
            {
                var fps = accum / frames;
                var frameTime = 1 / fps;
                var step = frameTime / time;
                if (increment)
                    LongTapSliderValue += step;
                else
                    LongTapSliderValue -= step;
            }

            // Passing 1 stops the fill coroutine, and going below 0 stops the drain coroutine.
            // Each stop also clears its handle.
            if (LongTapSliderValue > 1f)
            {
                StopLongTapCoroutine();
            }

            if (LongTapSliderValue < 0f)
            {
                StopLongTapClearingCoroutine();
            }
            yield return null;
        }
    }


    /// <summary>
    /// Bulk use runs validation first when a validator exists, then the boost-reactivation and
    /// hero-set checks, and only then opens the bulk panel. When a reactivation dialog is shown,
    /// confirming it opens the panel directly.
    /// </summary>
    public virtual void MassiveUse(object sender)
    {
        // Captures sender and the current item's id, with MassiveUseHandler as the callback that
        // receives the chosen count.
        Action showMassivePanelAction = () => ShowMassivePanel(sender, Item.Id, MassiveActionConst.Mode.Use, MassiveUseHandler);
        if (ActionValidator != null)
        {
            ActionValidator.ValidateUse(Item, b =>
                {
                    if (b && CheckBoostReactivate(Item, showMassivePanelAction)
                        && CheckPointsForSet())
                    {
                        showMassivePanelAction();
                    }
                });
        }
        else if (CheckBoostReactivate(Item, showMassivePanelAction)
                        && CheckPointsForSet())
        {
            showMassivePanelAction();
        }
    }

    private void MassiveUseHandler(UseItemData data)
    {
        // A count of 0 or less does nothing. Otherwise UseClick subscribers get the request first.
        // If none claims it by setting Result, the use goes straight to the server for the current
        // city with the chosen count, for example 5 items in one request.
        if (data.Count > 0 && !FireUseClick(data.Money, data.Count))
        {
            CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, data.Item.Id, data.Count);
        }
    }

    protected bool CheckBoostReactivate(Item item, Action yesAction)
    {
        // Returns false whenever a dialog was shown, and passes yesAction as that dialog's
        // confirm, so the caller's action runs only after the player agrees. Returns true when
        // nothing blocks.
        if (DataHelper.HasToReActiveBoost(item))
        {
            PanelManager.ShowActivateBoostDialog(item, DataHelper.ItemTypeToBoostType(item.Type), yesAction);
            SoundManager.Instance.PlaySoundByName("click_base");
            return false;
        }

        if (Item.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.CitySkin &&
            CoreBase.Game.User.CurrentCity.BoostSkin != null && CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id != item.Value)
        {
            // For a different active city skin, confirming waits two frames before running
            // yesAction.
            PanelManager.ShowHasAlreadyActivatedBoostDialog(item, () => Helper.WaitFrame(2, yesAction));
            SoundManager.Instance.PlaySoundByName("click_base");
            return false;
        }

        return true;
    }

    protected void ShowMassivePanel(object target, int itemId, MassiveActionConst.Mode mode, UnityEngine.Events.UnityAction<UseItemData> massiveAction)
    {
        // Clears the long-tap slider at once and stops any scroll of the enclosing list box before
        // the panel opens.
        StartLongTapClearingCoroutine(true);
        var sliderScroll = NGUITools.FindInParents<UIListBox>(this.UIWidget.transform);
        if (sliderScroll != null)
        {
            sliderScroll.StopScroll();
        }
        // Speedup and alliance speedup items inside a SpeedupPanel use its inline bulk block
        // instead of a dialog. All other cases open MassiveApplyDialog.
        if (Item.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.Speedup || Item.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.AllianceSpeedup)
        {
            if (ParentPanel is SpeedupPanel)
            {
                ((SpeedupPanel)ParentPanel).ShowMassiveSpeedupBlock(target as GameObject, itemId, mode);
                return;
            }
        }

        PanelData data = new PanelData();
        // The dialog receives the mode, the item id and the callback under these keys.
        // massive_apply_action is the callback that later gets the chosen count.
        data.Set("mode", mode);
        data.Set("itemId", itemId);
        data.Set("massive_apply_action", massiveAction);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MassiveApplyDialog>(), data);
    }

    protected virtual bool CheckUserMoney()
    {
        // When the user's money is below the item's real-money price, the slider is cleared, a
        // billing trigger is recorded with this item's id, the not-enough-money dialog opens with
        // that price, and false is returned. Money equal to the price passes.
        if (CoreBase.Game.User.Money < Item.RealMoney)
        {
            StartLongTapClearingCoroutine(true);
            BillingStatistics.SetTriggerType(Braredex.Vikings.Server.API.TriggerType.Items, new[] { Item.Id.ToString() });
            var isNeedWaitDelay = Item.RealMoney;
            PanelManager.OpenNotEnoughtMoneyDialog(null, null, isNeedWaitDelay);
            return false;
        }
        return true;
    }

    #endregion
}
