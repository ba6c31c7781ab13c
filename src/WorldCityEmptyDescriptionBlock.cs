/*
 * Dialog block for relocating the player's city to an empty world location, either by spending a
 * relocation item or by paying money. CreateControls fills the bound text and flag properties from
 * the selected item type and the user's inventory, and subscribes to alliance changes, which Clean
 * removes. Use (when an item is held) and BuyAndUse first check whether the city may move, going
 * through a conditions dialog when it may not. They then reach UseCallback or BuyAndUseCallback,
 * which ask for confirmation and send a ReplaceCity or ReplaceKingdomCity request. A server
 * waiting notification ends the pending state and closes the dialog, and a kingdom move that needs
 * the alliance left first resumes from the alliance-change handler.
 */
using System.Runtime.InteropServices;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldCityEmptyDescriptionBlock : WorldLocationDescriptionBlock
{
    /// <summary>
    /// Markup colour tags: each one opens a colour that a later "[-]" closes.
    /// </summary>
    private const string TextColor = "[dca563]";
    private const string ItemMisColor = "[FFFAAD]";
    private const string ItemColor = "[ffe49c]";
    /// <summary>
    /// Set by CreateControls only for KingdomCityReplaceKit when the user holds none, or holds a
    /// zero count. From then on Use and UseCallback just go back, and the use button reads Close.
    /// </summary>
    private bool _noNoviceItems;
    /// <summary>
    /// True from the moment a relocation request is sent until the first waiting notification other
    /// than None arrives. UseCallback ignores calls during that time, so a second request cannot be
    /// sent.
    /// </summary>
    private bool _waitingForUse;
    /// <summary>
    /// Destination for kingdom moves. ReplaceKingdomCity takes no argument, so the point must be
    /// stored before it runs, directly or after leaving the alliance.
    /// </summary>
    private Point _targetWorldPoint;
    /// <summary>
    /// Set when the user agreed to leave the alliance before a cross-kingdom move.
    /// AllianceInfoChangedHandler acts only while it is true.
    /// </summary>
    private bool waitLeaveAlliance;
    protected ItemType _selectedItemType;
    /// <summary>
    /// Each Property pairs with a public accessor and a plain get/set wrapper, so the UI can bind
    /// to the value while code reads and writes it.
    /// </summary>
    private readonly Property<string> _privateCountProperty = new Property<string>();
    private readonly Property<string> _privateTownNameLabelProperty = new Property<string>();
    private readonly Property<string> _privateTownNameMaxCharsLabelProperty = new Property<string>();
    private readonly Property<string> _privateTownNameInputProperty = new Property<string>();
    private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();
    private readonly Property<string> _privatePriceProperty = new Property<string>();
    private readonly Property<string> _privateRenameTownItemDescriptionProperty = new Property<string>();
    private readonly Property<bool> _privatehasItemProperty = new Property<bool>();
    private readonly Property<bool> _privateInfoBtnEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    /// <summary>
    /// Uses KingdomCityReplaceKitForMoney when no item type is given.
    /// </summary>
    public WorldCityEmptyDescriptionBlock(
        [Optional, DefaultParameterValue(ItemType.KingdomCityReplaceKitForMoney)]
    ItemType selectedItemType)
        : base("BuildingsPanel/Castle/ChangeTownPositionDialog")
    {
        _selectedItemType = selectedItemType;
    }

    public Property<string> CountProperty { get { return _privateCountProperty; } }

    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    public Property<string> TownNameLabelProperty { get { return _privateTownNameLabelProperty; } }

    public string TownNameLabel
    {
        get { return TownNameLabelProperty.GetValue(); }
        set { TownNameLabelProperty.SetValue(value); }
    }

    public Property<string> TownNameMaxCharsLabelProperty { get { return _privateTownNameMaxCharsLabelProperty; } }

    public string TownNameMaxCharsLabel
    {
        get { return TownNameMaxCharsLabelProperty.GetValue(); }
        set { TownNameMaxCharsLabelProperty.SetValue(value); }
    }

    public Property<string> TownNameInputProperty { get { return _privateTownNameInputProperty; } }

    public string TownNameInput
    {
        get { return TownNameInputProperty.GetValue(); }
        set { TownNameInputProperty.SetValue(value); }
    }

    public Property<string> BuyAndUseButtonTextProperty { get { return _privateBuyAndUseButtonTextProperty; } }

    public string BuyAndUseButtonText
    {
        get { return BuyAndUseButtonTextProperty.GetValue(); }
        set { BuyAndUseButtonTextProperty.SetValue(value); }
    }

    public Property<string> UseButtonTextProperty { get { return _privateUseButtonTextProperty; } }

    public string UseButtonText
    {
        get { return UseButtonTextProperty.GetValue(); }
        set { UseButtonTextProperty.SetValue(value); }
    }

    public Property<string> PriceProperty { get { return _privatePriceProperty; } }

    public string Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    public Property<string> RenameTownItemDescriptionProperty { get { return _privateRenameTownItemDescriptionProperty; } }

    public string RenameTownItemDescription
    {
        get { return RenameTownItemDescriptionProperty.GetValue(); }
        set { RenameTownItemDescriptionProperty.SetValue(value); }
    }

    public Property<bool> hasItemProperty { get { return _privatehasItemProperty; } }

    public bool hasItem
    {
        get { return hasItemProperty.GetValue(); }
        set { hasItemProperty.SetValue(value); }
    }


    public Property<bool> InfoBtnEnabledProperty { get { return _privateInfoBtnEnabledProperty; } }

    public bool InfoBtnEnabled
    {
        get { return InfoBtnEnabledProperty.GetValue(); }
        set { InfoBtnEnabledProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public void ImageClick()
    {
        // InfoBtnEnabled is only true for KingdomCityReplaceKit, so the item info dialog opens
        // only for that item.
        if (!InfoBtnEnabled || _selectedItemType == ItemType.None)
            return;

        SoundManager.Instance.PlaySoundByName("click_base", false);
        PanelData data = new PanelData();
        data.Set("itemType", _selectedItemType);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldItemInfoDialog>(), data);
    }

    /// <summary>
    /// Shows the press effect only while the info button is enabled, and ImageOnPressEnd turns it
    /// off again.
    /// </summary>
    public void ImageOnPressStart()
    {
        if (InfoBtnEnabled)
            ClickEffectEnable = true;
    }

    public void ImageOnPressEnd()
    {
        if (InfoBtnEnabled)
            ClickEffectEnable = false;
    }

    public void BuyAndUse()
    {
        // If the current city may not move yet, the conditions dialog gets the callback and can
        // call it later; otherwise the callback runs at once with this block's location.
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
            PanelManager.OpenCityRelocationConditionsDialog(Data.WorldLocationPoint, BuyAndUseCallback);
        else
            BuyAndUseCallback(Data.WorldLocationPoint);
    }

    public void Use()
    {
        if (_noNoviceItems)
        {
            // With no relocation kit held, the button reads Close and only leaves the panel.
            PanelManager.Back();
        }
        else
        {
            if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
                PanelManager.OpenCityRelocationConditionsDialog(Data.WorldLocationPoint, UseCallback);
            else
                UseCallback(Data.WorldLocationPoint);
        }
    }

    public override void Clean()
    {
        base.Clean();
        // Removes the handler added in CreateControls, so a cleaned block stops reacting to
        // alliance changes.
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceInfoChangedHandler;
    }

    public void OpenBankClick()
    {
        PanelManager.Back();
        PanelManager.OpenBank();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo(_selectedItemType);
        Data.ItemData item = DataHelper.GetUserItem(_selectedItemType);

        if (_selectedItemType == ItemType.KingdomCityReplaceKit)
        {
            // A missing inventory entry and a count of zero are treated the same.
            if (item == null || item.Count <= 0)
            {
                SetMoveCityFailText(Language.Items.Name[itemInfo.Id]);
                _noNoviceItems = true;
            }
        }
        InfoBtnEnabled = _selectedItemType == ItemType.KingdomCityReplaceKit;
        // Selects the item's icon for the image property.
        SetImage(ImageProperty, itemInfo.IconURL, false);

        if (!_noNoviceItems)
            SetMoveCityText(Language.Items.Name[itemInfo.Id]);

        int count = item != null ? item.Count : 0;
        SetCountText(count);
        // Also true when _noNoviceItems is set. For example, holding 0 kits gives count 0 and
        // hasItem true, so the Use path (now a Close) stays reachable.
        hasItem = count > 0 || _noNoviceItems;
        // Shows the selected item's money price. BuyAndUseCallback, however, checks funds against
        // KingdomCityReplaceKitForMoney.
        Price = Helper.FormatNumberWithSeparator(itemInfo.RealMoney);
        TownNameLabel = Language.Stronghold_Dialog.NameOfCity;
        TownNameMaxCharsLabel = Language.Stronghold_Dialog.MaxLengthOfCityName20symbols;
        TownNameInput = CoreBase.Game.User.CurrentCity.Name;
        BuyAndUseButtonText = Language.Common.BuyAndApply;
        UseButtonText = _noNoviceItems ? Language.Common.Close : Language.Common.Apply;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceInfoChangedHandler;
    }

    protected virtual void SetCountText(int count)
    {
        // For example, a count of 3 gives the PlayerHas text followed by " x3".
        Count = Language.ItemsOfResourseReplenishment_Dialog.PlayerHas + " x" + count;
    }

    protected virtual void SetMoveCityText(string itemName)
    {
        string baseText = _selectedItemType == ItemType.KingdomCityReplaceKit
            ? Language.KingdomsWar.UseItemMoveYourTownOnGlobalMapOrAnotherKingdom
            : Language.KingdomsWar.UseItemMoveYourTownOnGlobalMap;
        // The language string gets a closing "[-]" appended and is used as the format pattern. The
        // item name, bold and in ItemColor, fills its placeholder, and TextColor wraps the whole
        // text.
        RenameTownItemDescription = TextColor + string.Format(baseText + "[-]",
            ItemColor + "[b]" + itemName + "[/b][-]");
    }

    protected virtual void SetMoveCityFailText(string itemName)
    {
        // Same layout as SetMoveCityText, but with the missing-item text and ItemMisColor for the
        // name.
        RenameTownItemDescription = string.Format(TextColor + Language.Locations_Dialog.RequiredItemsIsMissing + "[-]",
            ItemMisColor + "[b]" + itemName + "[/b][-]");
    }

    private void ReplaceKingdomCity()
    {
        // Checked again because the conditions may have changed while dialogs or the alliance
        // leave were pending. On failure the conditions dialog returns to UseCallback.
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
        }
        else
        {
            // Sends X, Y and Z together. In UseCallback, Z is compared with the city's KingdomId,
            // so a kingdom move uses this three-coordinate request.
            CoreBase.Server.City.ReplaceKingdomCity(CoreBase.Game.User.CurrentCityId, _targetWorldPoint.X,
                _targetWorldPoint.Y, _targetWorldPoint.Z);
            _waitingForUse = true;
            // WaitUseCommandHandler removes this subscription itself once a non-None command
            // arrives.
            Server.BasePlugin.Waiting += WaitUseCommandHandler;
        }
    }

    private void UseCallback(Point worldPoint)
    {
        if (_waitingForUse)
            return;
        if (_noNoviceItems)
        {
            PanelManager.Back();
        }
        else
        {
            if (_selectedItemType == ItemType.KingdomCityReplaceKit)
            {
                Data.AllianceData alliance = CoreBase.Game.User.Alliance;

                // Leaving the alliance is needed only when the target Z differs from the current
                // city's kingdom and the user belongs to an alliance with a nonzero Id.
                if (CoreBase.Game.User.CurrentCity.KingdomId != worldPoint.Z && alliance != null && alliance.Id != 0)
                {
                    PanelManager.OpenMoveCityWithAllianceDialog(() =>
                    {
                        waitLeaveAlliance = true;
                        _targetWorldPoint = worldPoint;
                        // The move continues in AllianceInfoChangedHandler once the alliance
                        // change shows that no alliance remains.
                        CoreBase.Game.AllianceManager.LeaveAllianceWithoutDialog();
                    });
                }
                else
                {
                    string yes = Language.Common.Yes;
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                        Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating,
                        () =>
                        {
                            SoundManager.Instance.PlaySoundByName("city_moved");
                            _targetWorldPoint = worldPoint;
                            PanelManager.CloseAll();
                            ReplaceKingdomCity();
                        }, yes, () =>
                        {
                            // Declining goes back once, and once more if the relocation conditions
                            // dialog is then on top, so both dialogs close.
                            PanelManager.Back();

                            if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog)
                                PanelManager.Back();
                        }, Language.Common.Noo, false);
                }
            }
            else
            {
                string yes = Language.Common.Yes;
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating,
                    () =>
                    {
                        SoundManager.Instance.PlaySoundByName("city_moved");
                        PanelManager.CloseAll();
                        // Non-kit relocation passes only X and Y, with the final flag false.
                        // ReplaceCityForMoney passes true.
                        ReplaceCity(worldPoint);
                    }, yes, () =>
                    {
                        PanelManager.Back();

                        if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog)
                            PanelManager.Back();
                    }, Language.Common.Noo, false);
            }
        }
    }

    private void BuyAndUseCallback(Point worldPoint)
    {
        // Ignores calls while a panel is still opening.
        if (PanelManager.Instance.IsPanelOpening)
            return;

        DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo(ItemType.KingdomCityReplaceKitForMoney);
        // Funds are checked before confirming. If they fall short, the billing trigger is recorded
        // and the alert offers the bank through OpenBankClick, which first leaves this panel.
        if (CoreBase.Game.User.Money < itemInfo.RealMoney)
        {
            BillingStatistics.SetTriggerType(TriggerType.CityTeleportRandom, itemInfo.Id.ToString());
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick,
                Language.Common.Yes, () => PanelManager.Back(), Language.Common.Noo, false);
            return;
        }
        string yes = Language.Common.Yes;
        PanelManager.OpenAlertDialog(Language.Message.Attention,
            Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating, () =>
            {
                SoundManager.Instance.PlaySoundByName("city_moved");
                PanelManager.CloseAll();
                ReplaceCityForMoney(worldPoint);
            }, yes, () =>
            {
                PanelManager.Back();

                if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog)
                    PanelManager.Back();
            }, Language.Common.Noo, false);
    }

    private void ReplaceCity(Point worldPoint)
    {
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenCityRelocationConditionsDialog(worldPoint, UseCallback);
        }
        else
        {
            CoreBase.Server.City.ReplaceCity(CoreBase.Game.User.CurrentCityId, worldPoint.X, worldPoint.Y, false);
            _waitingForUse = true;
            Server.BasePlugin.Waiting += WaitUseCommandHandler;
        }
    }

    private void ReplaceCityForMoney(Point worldPoint)
    {
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenCityRelocationConditionsDialog(worldPoint, BuyAndUseCallback);
        }
        else
        {
            CoreBase.Server.City.ReplaceCity(CoreBase.Game.User.CurrentCityId, worldPoint.X, worldPoint.Y, true);
            _waitingForUse = true;
            Server.BasePlugin.Waiting += WaitUseCommandHandler;
        }
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        // None notifications leave the pending state untouched.
        if (command == CommandWaitingType.None)
            return;

        // Any other command clears the pending flag and unsubscribes, but only End closes the
        // dialog.
        _waitingForUse = false;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;

        if (command != CommandWaitingType.End)
            return;

        PanelManager.Back();
    }

    private void AllianceInfoChangedHandler(UpdateTypes v)
    {
        if (!waitLeaveAlliance)
            return;

        // Continues only once the user has no alliance, either a null one or one with Id 0.
        if (CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id != 0)
            return;

        waitLeaveAlliance = false;
        // Clears the flag first so further alliance changes are ignored. The move then runs on a
        // later frame, after this notification returns.
        Helper.Wait1Frame(() => ReplaceKingdomCity());
    }
}
