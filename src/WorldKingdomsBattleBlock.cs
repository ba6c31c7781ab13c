/*
 * Shows one city-relocation item for the kingdoms battle: its icon, owned count, price,
 * description and the use or buy-and-use buttons. Use and BuyAndUse first check whether the city
 * may move; if it may not, they route through the relocation conditions dialog. Both paths reach
 * UseItem, which asks for confirmation and calls the server method for the item type. After a
 * call, _waitingForUse is set and WaitUseCommandHandler, listening on BasePlugin.Waiting, clears
 * it, hides the clouds and goes back. A beginner move out of an alliance resumes in
 * AllianceInfoChangedHandler.
 */
using System.Collections;
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using UnityEngine;

public class WorldKingdomsBattleBlock : WorldLocationDescriptionBlock {
    private const string TextColor = "[dca563]";
    private const string ItemMisColor = "[FFFAAD]";
    private const string ItemColor = "[ffe49c]";

    /// <summary>
    /// Item this block offers. It selects the description, icon, price and server call, and whether
    /// the info image is clickable.
    /// </summary>
    protected readonly ItemType _itemType;
    /// <summary>
    /// True when the item is MoveYourTownInBeginner and the user owns none. The Use button then
    /// reads Close and only goes back.
    /// </summary>
    private bool _noNewbieTeleport;
    /// <summary>
    /// Set after a relocation request is sent and cleared by WaitUseCommandHandler; while it is
    /// true, UseCallback ignores further clicks.
    /// </summary>
    private bool _waitingForUse;

    /// <summary>
    /// Destination saved by the confirmation callbacks. ReplaceKingdomCity,
    /// ReplaceKingdomCityBattle and ReturnKingdomCityBattle take no argument and read it from here,
    /// including on the deferred call from AllianceInfoChangedHandler.
    /// </summary>
    private Point _targetWorldPoint;
    /// <summary>
    /// Set only when the user agrees to leave the alliance before a beginner move;
    /// AllianceInfoChangedHandler acts only while it is true.
    /// </summary>
    private bool _waitLeaveAlliance;
    /// <summary>
    /// Tracks whether the screen-change animation was started, so it starts once per request and is
    /// closed once the server answers.
    /// </summary>
    private bool _fogIsShowing;

    public WorldKingdomsBattleBlock(ItemType itemType)
        : base("World/KingdomsBattle/WorldKingdomsBattleBlock") {
        _itemType = itemType;
    }

    public Property<string> CountProperty {
        get {
            return _privateCountProperty;
        }
    }

    private readonly Property<string> _privateCountProperty = new Property<string>();

    public string Count {
        get {
            return CountProperty.GetValue();
        }
        set {
            CountProperty.SetValue(value);
        }
    }

    public Property<string> TownNameLabelProperty {
        get {
            return _privateTownNameLabelProperty;
        }
    }

    private readonly Property<string> _privateTownNameLabelProperty = new Property<string>();

    public string TownNameLabel {
        get {
            return TownNameLabelProperty.GetValue();
        }
        set {
            TownNameLabelProperty.SetValue(value);
        }
    }

    public Property<string> TownNameMaxCharsLabelProperty {
        get {
            return _privateTownNameMaxCharsLabelProperty;
        }
    }

    private readonly Property<string> _privateTownNameMaxCharsLabelProperty = new Property<string>();

    public string TownNameMaxCharsLabel {
        get {
            return TownNameMaxCharsLabelProperty.GetValue();
        }
        set {
            TownNameMaxCharsLabelProperty.SetValue(value);
        }
    }

    public Property<string> TownNameInputProperty {
        get {
            return _privateTownNameInputProperty;
        }
    }

    private readonly Property<string> _privateTownNameInputProperty = new Property<string>();

    public string TownNameInput {
        get {
            return TownNameInputProperty.GetValue();
        }
        set {
            TownNameInputProperty.SetValue(value);
        }
    }

    public Property<string> BuyAndUseButtonTextProperty {
        get {
            return _privateBuyAndUseButtonTextProperty;
        }
    }

    private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();

    public string BuyAndUseButtonText {
        get {
            return BuyAndUseButtonTextProperty.GetValue();
        }
        set {
            BuyAndUseButtonTextProperty.SetValue(value);
        }
    }

    public Property<string> UseButtonTextProperty {
        get {
            return _privateUseButtonTextProperty;
        }
    }

    private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();

    public string UseButtonText {
        get {
            return UseButtonTextProperty.GetValue();
        }
        set {
            UseButtonTextProperty.SetValue(value);
        }
    }

    public Property<string> PriceProperty {
        get {
            return _privatePriceProperty;
        }
    }

    private readonly Property<string> _privatePriceProperty = new Property<string>();

    public string Price {
        get {
            return PriceProperty.GetValue();
        }
        set {
            PriceProperty.SetValue(value);
        }
    }

    public Property<string> RenameTownItemDescriptionProperty {
        get {
            return _privateRenameTownItemDescriptionProperty;
        }
    }

    private readonly Property<string> _privateRenameTownItemDescriptionProperty = new Property<string>();

    public string RenameTownItemDescription {
        get {
            return RenameTownItemDescriptionProperty.GetValue();
        }
        set {
            RenameTownItemDescriptionProperty.SetValue(value);
        }
    }

    public Property<bool> hasItemProperty {
        get {
            return _privatehasItemProperty;
        }
    }

    private readonly Property<bool> _privatehasItemProperty = new Property<bool>();

    public bool hasItem {
        get {
            return hasItemProperty.GetValue();
        }
        set {
            hasItemProperty.SetValue(value);
        }
    }

    public Property<bool> InfoBtnEnabledProperty {
        get {
            return _privateInfoBtnEnabledProperty;
        }
    }

    private readonly Property<bool> _privateInfoBtnEnabledProperty = new Property<bool>();

    public bool InfoBtnEnabled {
        get {
            return InfoBtnEnabledProperty.GetValue();
        }
        set {
            InfoBtnEnabledProperty.SetValue(value);
        }
    }

    public Property<bool> ClickEffectEnableProperty {
        get {
            return _privateClickEffectEnableProperty;
        }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public bool ClickEffectEnable {
        get {
            return ClickEffectEnableProperty.GetValue();
        }
        set {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Opens WorldItemInfoDialog with the item type under "itemType", which WorldItemInfoControl
    /// reads to choose its text. It does nothing for item types without info text.
    /// </summary>
    public void ImageClick() {
        if (!InfoBtnEnabled) {
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
        var panelData = new PanelData();
        panelData.Set("itemType", _itemType);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldItemInfoDialog>(), panelData);
    }

    /// <summary>
    /// Press start and press end toggle the click effect, again only when the info image is
    /// enabled.
    /// </summary>
    public void ImageOnPressStart() {
        if (InfoBtnEnabled) {
            ClickEffectEnable = true;
        }
    }

    public void ImageOnPressEnd() {
        if (InfoBtnEnabled) {
            ClickEffectEnable = false;
        }
    }

    /// <summary>
    /// When the current city cannot move now, the conditions dialog is shown with BuyAndUseCallback
    /// to run once the conditions are met. Otherwise the callback runs at once with this location's
    /// world point.
    /// </summary>
    public void BuyAndUse() {
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId)) {
            PanelManager.OpenCityRelocationConditionsDialog(Data.WorldLocationPoint, BuyAndUseCallback);
        }
        else {
            BuyAndUseCallback(Data.WorldLocationPoint);
        }
    }

    /// <summary>
    /// In Close-only mode this just closes the panel. Otherwise it makes the same check as
    /// BuyAndUse but ends in UseCallback, which uses an owned item without a money check.
    /// </summary>
    public void Use() {
        if (_noNewbieTeleport) {
            PanelManager.Back();
            return;
        }

        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId)) {
            PanelManager.OpenCityRelocationConditionsDialog(Data.WorldLocationPoint, UseCallback);
        }
        else {
            UseCallback(Data.WorldLocationPoint);
        }
    }

    /// <summary>
    /// Unsubscribes both handlers. Removing a handler that was never added does nothing, so this
    /// works whether or not a request was pending.
    /// </summary>
    public override void Clean() {
        base.Clean();
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceInfoChangedHandler;
        BasePlugin.Waiting -= WaitUseCommandHandler;
    }

    public void OpenBankClick() {
        PanelManager.Back();
        PanelManager.OpenBank();
    }

    /// <summary>
    /// Virtual color getters let subclasses change the NGUI color tags used in the descriptions.
    /// </summary>
    protected virtual string GetTextColor() {
        return TextColor;
    }
    protected virtual string GetItemMisColor() {
        return ItemMisColor;
    }
    protected virtual string GetItemColor() {
        return ItemColor;
    }

    protected override void CreateControls() {
        base.CreateControls();

        // Only these three types have text in WorldItemInfoControl, so only they make the image
        // clickable.
        InfoBtnEnabled = _itemType == ItemType.ReturnBackItem || _itemType == ItemType.KingdomCityReturnItem ||
                        _itemType == ItemType.MoveYourTownInBeginner;

        var itemInfo = DataHelper.GetItemInfo(_itemType);
        var itemData = DataHelper.GetUserItem(_itemType);

        // A missing beginner item switches the block to Close-only mode and shows the missing-item
        // text, with the name in the missing-item color.
        if (_itemType == ItemType.MoveYourTownInBeginner) {
            if (itemData == null || itemData.Count == 0) {
                RenameTownItemDescription =
                    string.Format(GetTextColor() + Language.Locations_Dialog.RequiredItemsIsMissing + "[-]",
                        GetItemMisColor() + "[b]" + (string)Language.Items.Name[itemInfo.Id] + "[/b][-]");
                _noNewbieTeleport = true;
            }
        }

        SetImage(ImageProperty, itemInfo.IconURL);

        // Otherwise the beginner item gets its own description, and the other types use the
        // overridable kingdoms text.
        if (!_noNewbieTeleport) {
            if (_itemType == ItemType.MoveYourTownInBeginner) {
                RenameTownItemDescription = GetTextColor() + string.Format(Language.KingdomsWar.UseItemMoveYourTownOnGlobalMapOrAnotherKingdom, GetItemColor() + "[b]" + (string)Language.Items.Name[itemInfo.Id] + "[/b][-]") + "[-]";
            }
            else {
                SetItemKingdomsDescription(itemInfo);

            }
        }

        // A null user item counts as 0, so a missing record shows "x0" in Count.
        var itemsCount = itemData != null ? itemData.Count : 0;
        // Close-only mode also sets hasItem, even when the count is 0.
        hasItem = itemsCount > 0 || _noNewbieTeleport;

        Count = Language.ItemsOfResourseReplenishment_Dialog.PlayerHas + " x" + itemsCount;
        // Helper formats the price with ',' as the separator.
        Price = Helper.FormatNumberWithSeparator(itemInfo.RealMoney, ",");
        TownNameLabel = Language.Stronghold_Dialog.NameOfCity;
        TownNameMaxCharsLabel = Language.Stronghold_Dialog.MaxLengthOfCityName20symbols;
        TownNameInput = CoreBase.Game.User.CurrentCity.Name;
        BuyAndUseButtonText = Language.Common.BuyAndApply;
        UseButtonText = _noNewbieTeleport ? Language.Common.Close : Language.Common.Apply;

        // Subscribed here and removed in Clean; the handler only acts after the user chose to
        // leave the alliance in UseItem.
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceInfoChangedHandler;
    }

    /// <summary>
    /// Virtual so subclasses can describe the item differently; it fills the template's {0} slot
    /// with the bold item name.
    /// </summary>
    protected virtual void SetItemKingdomsDescription(Item item) {
        RenameTownItemDescription = GetTextColor() + string.Format(Language.KingdomsWar.WithHelpOfItemNYouAtAnyMomentKindomsWarYouCanTransferTown, GetItemColor() + "[b]" + (string)Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
    }

    /// <summary>
    /// Plain kingdom relocation for the beginner item, using _targetWorldPoint. The city-move check
    /// is repeated because this can run later, for example a frame after leaving the alliance. If
    /// the check fails, the conditions dialog reopens with UseCallback.
    /// </summary>
    private void ReplaceKingdomCity() {
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId)) {
            PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
        }
        else {
            CoreBase.Server.City.ReplaceKingdomCity(CoreBase.Game.User.CurrentCityId, _targetWorldPoint.X, _targetWorldPoint.Y, _targetWorldPoint.Z);
            _waitingForUse = true;
            // Subscribes after sending, so the next waiting event other than Unknown ends this
            // request.
            BasePlugin.Waiting += WaitUseCommandHandler;
        }
    }

    /// <summary>
    /// Relocation into an enemy kingdom with ReturnBackItem. It is refused near the end of an
    /// active battle and starts the cloud animation only once. It then sends the competition id and
    /// a flag that is true when the user owns none of ReturnBackItem.
    /// </summary>
    private void ReplaceKingdomCityBattle() {
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId)) {
            PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
        }
        else {
            if (!CheckBattleRemainingTimeToCityRelocation()) {
                return;
            }

            if (!_fogIsShowing) {
                _fogIsShowing = true;
           
                // Unity runs a coroutine up to its first yield inside StartCoroutine, so
                // ShowLocationCoroutine checks _waitingForUse before that flag is set below.
                CoreBase.Instance.StartCoroutine(ShowLocationCoroutine());
            }

            var itemData = DataHelper.GetUserItem(ItemType.ReturnBackItem);
            CoreBase.Server.City.ReplaceKingdomCityBattle(CoreBase.Game.User.CurrentCityId,
                _targetWorldPoint.X, _targetWorldPoint.Y, _targetWorldPoint.Z,
                CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId,
                itemData == null || itemData.Count == 0);
            _waitingForUse = true;
            BasePlugin.Waiting += WaitUseCommandHandler;
        }
    }

    /// <summary>
    /// Returns false and shows an alert when a kingdom battle is active and its remaining time is
    /// 300 or less: 250 blocks the move and 301 allows it. When no battle is active it always
    /// returns true.
    /// </summary>
    private bool CheckBattleRemainingTimeToCityRelocation() {
        if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive &&
            CoreBase.Game.CompetitionsManager.KingdomBattleCompetition.RemainingTime <= 300f) {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.KingdomsWar.YouCannotRelocateYourTownHereBattleEndsOneMinute, PanelManager.Back,
                Language.Common.Close, null);

            return false;
        }
        return true;
    }

    /// <summary>
    /// Sends the city back home with KingdomCityReturnItem, without the remaining-time check. The
    /// flag is true when the user owns none of that item.
    /// </summary>
    private void ReturnKingdomCityBattle() {
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId)) {
            PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
        }
        else {
            if (!_fogIsShowing) {
                _fogIsShowing = true;

                CoreBase.Instance.StartCoroutine(ShowLocationCoroutine());
            }

            var itemData = DataHelper.GetUserItem(ItemType.KingdomCityReturnItem);
            CoreBase.Server.City.ReturnKingdomCityBattle(CoreBase.Game.User.CurrentCityId,
                CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, itemData == null || itemData.Count == 0);
            _waitingForUse = true;
            BasePlugin.Waiting += WaitUseCommandHandler;
        }
    }

    /// <summary>
    /// Moves the city to worldPoint with MoveYourTownInKingdomBattle. Only X and Y are sent; Z is
    /// compared with the current city's kingdom. A different kingdom is refused once no kingdom
    /// battle is active.
    /// </summary>
    private void ReplaceCity(Point worldPoint) {
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId)) {
            PanelManager.OpenCityRelocationConditionsDialog(worldPoint, UseCallback);
        }
        else {
            if (CoreBase.Game.User.CurrentCity.KingdomId != worldPoint.Z &&
                !CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive) {
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    Language.KingdomsWar.KingdomsBattleEndYouCannotRelocateYourTownHere, PanelManager.Back,
                    Language.Common.Close, null);
                return;
            }

            var itemData = DataHelper.GetUserItem(ItemType.MoveYourTownInKingdomBattle);
            CoreBase.Server.City.ReplaceCity(CoreBase.Game.User.CurrentCityId, worldPoint.X, worldPoint.Y,
                itemData == null || itemData.Count == 0);
            _waitingForUse = true;
            BasePlugin.Waiting += WaitUseCommandHandler;
        }
    }

    /// <summary>
    /// Plays the screen-change animation only when no request is pending and the screen-change
    /// state is Idle.
    /// </summary>
    private IEnumerator ShowLocationCoroutine() {
        if (_waitingForUse || Ngui.gui.Common.ChangeScreenState != ChangeScreenState.Idle) yield break;
        yield return ViewSwitcher.Instance.ShowChangeScreenAnimation();
    }
    private IEnumerator HideCloudsCoroutine() {
        yield return ViewSwitcher.Instance.CloseChangeScreenAnimation();
    }

    /// <summary>
    /// Ignored while a request is pending, so repeated clicks or a reopened conditions dialog send
    /// nothing more.
    /// </summary>
    private void UseCallback(Point worldPoint) {
        if (_waitingForUse) {
            return;
        }

        if (_noNewbieTeleport) {
            PanelManager.Back();
            return;
        }

        UseItem(worldPoint);
    }

    /// <summary>
    /// Ignored while a panel is opening. If money is below the item price, for example 40 against
    /// 50, the billing trigger is recorded and an alert offers the bank. Otherwise the item is used
    /// as with Use.
    /// </summary>
    private void BuyAndUseCallback(Point worldPoint) {
        if (PanelManager.Instance.IsPanelOpening) {
            return;
        }

        var itemInfo = DataHelper.GetItemInfo(_itemType);
        if (CoreBase.Game.User.Money < itemInfo.RealMoney) {
            BillingStatistics.SetTriggerType(TriggerType.WorldLocation, itemInfo.Id.ToString());
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick,
                Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
            return;
        }

        UseItem(worldPoint);
    }
    /// <summary>
    /// Each item type opens a confirmation. Yes plays the move sound, closes all panels and sends
    /// the request. No goes back once, and a second time if the conditions dialog is then on top,
    /// so both dialogs close.
    /// </summary>
    private void UseItem(Point worldPoint) {
        switch (_itemType) {
            case ItemType.MoveYourTownInKingdomBattle:
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating, () => {
                    SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
                    PanelManager.CloseAll();
                    ReplaceCity(worldPoint);
                }, Language.Common.Yes, () => {
                    PanelManager.Back();
                    if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog) {
                        PanelManager.Back();
                    }
                }, Language.Common.Noo);
                break;
            case ItemType.MoveYourTownInBeginner:
                var userAlliance = CoreBase.Game.User.Alliance;
                // Changing kingdom while in an alliance (Id not 0) first asks the user to leave
                // it. The move resumes in AllianceInfoChangedHandler once the user has no
                // alliance.
                if (CoreBase.Game.User.CurrentCity.KingdomId != worldPoint.Z && userAlliance != null && userAlliance.Id != 0) {
                    PanelManager.OpenMoveCityWithAllianceDialog(() => {
                        _waitLeaveAlliance = true;
                        _targetWorldPoint = worldPoint;
                        CoreBase.Game.AllianceManager.LeaveAllianceWithoutDialog();
                    });
                    return;
                }
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating, () => {
                    SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
                    _targetWorldPoint = worldPoint;
                    PanelManager.CloseAll();
                    ReplaceKingdomCity();
                }, Language.Common.Yes, () => {
                    PanelManager.Back();
                    if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog) {
                        PanelManager.Back();
                    }
                }, Language.Common.Noo);
                break;
            case ItemType.KingdomCityReturnItem:
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.AreYouSureWantReturnYourTownBackYourHomeKingdom, () => {
                    SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
                    _targetWorldPoint = worldPoint;
                    PanelManager.CloseAll();
                    ReturnKingdomCityBattle();
                }, Language.Common.Yes, () => {
                    PanelManager.Back();
                    if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog) {
                        PanelManager.Back();
                    }
                }, Language.Common.Noo);
                break;
            case ItemType.ReturnBackItem:
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.AreYouSureWantRelocateYourTownAnEnemyKingdom, () => {
                    SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
                    _targetWorldPoint = worldPoint;
                    PanelManager.CloseAll();
                    ReplaceKingdomCityBattle();
                }, Language.Common.Yes, () => {
                    PanelManager.Back();
                    if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog) {
                        PanelManager.Back();
                    }
                }, Language.Common.Noo);
                break;
        }
    }

    /// <summary>
    /// Unknown events are ignored. Any other event ends the wait: the clouds are hidden if shown,
    /// the flag is cleared and the handler removes itself. Only End then closes the panel.
    /// </summary>
    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error) {
        if (command == CommandWaitingType.Unknown) {
            return;
        }
        if (_fogIsShowing)
        {
            _fogIsShowing = false;
            CoreBase.Instance.StartCoroutine(HideCloudsCoroutine());
        }

        _waitingForUse = false;
        BasePlugin.Waiting -= WaitUseCommandHandler;
        
        if (command != CommandWaitingType.End) {
            return;
        }

        PanelManager.Back();
    }

    /// <summary>
    /// Runs only after the user chose to leave the alliance, and keeps waiting while an alliance
    /// with a nonzero Id remains. It then clears the flag and calls ReplaceKingdomCity one frame
    /// later with the saved _targetWorldPoint.
    /// </summary>
    private void AllianceInfoChangedHandler(UpdateTypes v) {
        if (!_waitLeaveAlliance) return;
        if (CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id != 0) {
            return;
        }
        _waitLeaveAlliance = false;

        Helper.Wait1Frame(ReplaceKingdomCity);
    }
}
