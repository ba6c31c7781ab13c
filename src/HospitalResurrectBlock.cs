/*
 * Summary panel for the hospital resurrection tab. UpdateBlock receives per-unit counts chosen
 * elsewhere, keeps the nonzero ones, totals their gold price and head count, and publishes the
 * results through EZData properties for the bound view. SelectAllClick selects nothing itself; it
 * raises SelectAllUnitsChanged or RemoveAllUnitsChanged for listeners to act on.
 * DonateImproveClick checks the resurrection queue, the selection and the player's gold, in that
 * order, before asking the server to resurrect the stored selection. CreateControls must run
 * before UpdateBlock, Clean or a click, because it creates the selection dictionary and fetches
 * the hint control they use.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

public abstract class HospitalResurrectBlock : DynamicControl
{
    /// <summary>
    /// Raised by SelectAllClick while the button is in select-all mode; the block changes no counts
    /// itself and relies on a listener to call UpdateBlock with the new selection.
    /// </summary>
    public event EmptyHandler SelectAllUnitsChanged;
    /// <summary>
    /// Raised instead of SelectAllUnitsChanged once UpdateBlock has seen the selection reach
    /// capacity.
    /// </summary>
    public event EmptyHandler RemoveAllUnitsChanged;

    #region Ez Properties

    private readonly Property<string> _privateDonatePriceProperty = new Property<string>();

    public Property<string> DonatePriceProperty
    {
        get { return _privateDonatePriceProperty; }
    }

    public string DonatePrice
    {
        get { return DonatePriceProperty.GetValue(); }
        set { DonatePriceProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSelectedUnitsTextProperty = new Property<string>();

    public Property<string> SelectedUnitsTextProperty
    {
        get { return _privateSelectedUnitsTextProperty; }
    }

    public string SelectedUnitsText
    {
        get { return SelectedUnitsTextProperty.GetValue(); }
        set { SelectedUnitsTextProperty.SetValue(value); }
    }

    private readonly Property<int> _privateSelectedUnitsProperty = new Property<int>();

    public Property<int> SelectedUnitsProperty
    {
        get { return _privateSelectedUnitsProperty; }
    }

    public int SelectedUnits
    {
        get { return SelectedUnitsProperty.GetValue(); }
        set { SelectedUnitsProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTotalUnitsTextProperty = new Property<string>();

    public Property<string> TotalUnitsTextProperty
    {
        get { return _privateTotalUnitsTextProperty; }
    }

    public string TotalUnitsText
    {
        get { return TotalUnitsTextProperty.GetValue(); }
        set { TotalUnitsTextProperty.SetValue(value); }
    }

    /// <summary>
    /// True while the selection is below capacity; it decides which of the two events
    /// SelectAllClick raises.
    /// </summary>
    private readonly Property<bool> _privateIsSelectAllVisibilityProperty = new Property<bool>();

    public Property<bool> IsSelectAllVisibilityProperty
    {
        get { return _privateIsSelectAllVisibilityProperty; }
    }

    public bool IsSelectAllVisibility
    {
        get { return IsSelectAllVisibilityProperty.GetValue(); }
        set { IsSelectAllVisibilityProperty.SetValue(value); }
    }

    private readonly Property<float> _privateSelectedScrollValueProperty = new Property<float>();

    public Property<float> SelectedScrollValueProperty
    {
        get { return _privateSelectedScrollValueProperty; }
    }

    public float SelectedScrollValue
    {
        get { return SelectedScrollValueProperty.GetValue(); }
        set { SelectedScrollValueProperty.SetValue(value); }
    }

    private readonly Property<float> _privateTotalScrollValueProperty = new Property<float>();

    public Property<float> TotalScrollValueProperty
    {
        get { return _privateTotalScrollValueProperty; }
    }

    public float TotalScrollValue
    {
        get { return TotalScrollValueProperty.GetValue(); }
        set { TotalScrollValueProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Set by UpdateBlock: true only after the forced tutorial has finished and a competition
    /// resurrection-cost bonus above zero is active.
    /// </summary>
    private readonly Property<bool> _privateCompetitionBonusProperty = new Property<bool>();

    public Property<bool> CompetitionBonusProperty
    {
        get { return _privateCompetitionBonusProperty; }
    }

    public bool CompetitionBonus
    {
        get { return CompetitionBonusProperty.GetValue(); }
        set { CompetitionBonusProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Nonzero counts from the last UpdateBlock, keyed by unit. DonateImproveClick sends this to
    /// the server and reports its keys to billing statistics.
    /// </summary>
    private Dictionary<UnitId, int> _recoveredUnits;

    /// <summary>
    /// Hint control taken from panel data; it shows the competition bonus breakdown for the bonus
    /// icon.
    /// </summary>
    private HintControl _hint;

    /// <summary>
    /// Subclasses override this to true to get a close-only alert for an empty selection and to
    /// pass true as the last argument of the not-enough-gold alert.
    /// </summary>
    protected virtual bool ShowCloseButtonOnImpossibleAction
    {
        get { return false; }
    }

    public HospitalResurrectBlock()
        : base("BuildingsPanel/Hospital/HospitalResurrectBlock")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Created here rather than in the constructor, so UpdateBlock, Clean and
        // DonateImproveClick all depend on CreateControls having run first.
        _recoveredUnits = new Dictionary<UnitId, int>();
        _hint = Data.Get<HintControl>("hint");

        // Starts in select-all mode until UpdateBlock compares the selection with capacity.
        IsSelectAllVisibility = true;
    }

    private void OpenResourceHandler()
    {
        var resourceResourcesData = new Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>();
        var requiredResources = new Dictionary<ResourceType, long>();

        foreach (var recoveredUnit in _recoveredUnits)
        {
            var resourcesData = new DictionaryInfo.RecoveryUnitObtainsData(CoreBase.Game.Dictionary.Units[recoveredUnit.Key], recoveredUnit.Value);
            resourceResourcesData.Add(recoveredUnit.Key, resourcesData);

            foreach (var resource in resourcesData.Resources)
            {
                if (requiredResources.ContainsKey(resource.Key))
                    requiredResources[resource.Key] += resource.Value;
                else
                    requiredResources.Add(resource.Key, resource.Value);
            }
        }

        foreach (var requiredResource in requiredResources)
        {
            if (requiredResource.Value <= DataHelper.GetResourceCount(requiredResource.Key, Data.CityId))
                continue;

            PanelManager.OpenResourceBuyPanel(Data.CityId, resourceResourcesData);

            return;
        }
    }

    public override void Clean()
    {
        base.Clean();

        // Removes the bonus-icon hint target under id 0, the same id UpdateBlock removes when the
        // bonus is off, then forgets the stored selection.
        _hint.UnregisterTarget(0);
        _recoveredUnits.Clear();
    }

    public void SelectAllClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        // After UpdateBlock this flag is false only when the selection has reached capacity, so
        // the same button switches between filling and emptying the selection.
        if (IsSelectAllVisibility)
        {
            if (SelectAllUnitsChanged != null)
                SelectAllUnitsChanged();
        }
        else {
            if (RemoveAllUnitsChanged != null)
                RemoveAllUnitsChanged();
        }            
    }

    /// <summary>
    /// Totals cached by UpdateBlock: the selected head count, the gold charged for the selection
    /// and the figure shown in the bonus hint, both gold figures rounded up to whole numbers.
    /// </summary>
    private int _selectedUnitsNumber;
    private int _donatePrice;
    private int _donatePriceWithBonus;

    /// <summary>
    /// Checks run in this order: any entry in the resurrection queue makes the click do nothing, an
    /// empty selection shows the impossible-action alert, too little gold offers the bank, and only
    /// then is the request sent.
    /// </summary>
    public void DonateImproveClick()
    {
        if (CoreBase.Game.User.ResurrectionQueue.Count > 0)
            return;

        if (_selectedUnitsNumber == 0)
        {
            if (ShowCloseButtonOnImpossibleAction)
            {
                PanelManager.OpenAlertWithoutYesButton(
                    Language.Units_Dialog.ImpossibleAction,
                    Language.Message.YouCannotChooseUnitForRessurection,
                    PanelManager.Back,
                    Language.Common.Close,
                    true);
            }
            else
            {
                PanelManager.OpenAlertDialog(
                    Language.Units_Dialog.ImpossibleAction,
                    Language.Message.YouCannotChooseUnitForRessurection,
                    PanelManager.Back,
                    Language.Common.Close);
            }
            return;
        }

        // Compares against _donatePrice, the total UpdateBlock built from the WithBonuses price
        // lookup. Before the alert, each selected unit id goes to billing statistics as its
        // integer value in decimal, so an id that casts to 12 becomes "12".
        if (CoreBase.Game.User.Money < _donatePrice)
        {
            var unitsTriggerData = new string[_recoveredUnits.Count];
            var i = 0;

            foreach (var u in _recoveredUnits)
            {
                unitsTriggerData[i] = ((int)u.Key).ToString();
                i++;
            }

            BillingStatistics.SetTriggerType(TriggerType.DonateNotEnoughGoldForResurrection, unitsTriggerData);

            // Yes leads to OpenBank; No only goes back.
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.NotEnoughGoldForRessurection,
                OpenBank,
                Language.Common.Yes,
                PanelManager.Back,
                Language.Common.Noo,
                ShowCloseButtonOnImpossibleAction
                );

            return;
        }

        SoundManager.Instance.PlaySoundByName("treatment_complete");

        // Sends the stored counts for the panel's city, marked as obtained by the player.
        CoreBase.Server.Resurrection.Resurrect(Data.CityId, _recoveredUnits, ObtainType.Player);

        // The local selection is reset, so a second click before the next UpdateBlock hits the
        // empty-selection alert instead of sending the request again.
        _selectedUnitsNumber = 0;
        _recoveredUnits.Clear();
    }

    /// <summary>
    /// Goes back one step to close the alert, then opens the bank.
    /// </summary>
    void OpenBank()
    {
        PanelManager.Back();
        PanelManager.OpenBank();
    }

    /// <summary>
    /// Rebuilds the selection from units and skips zero counts. Keys are unique because units is a
    /// dictionary, so Add cannot throw after the Clear. Example with capacity 10 and counts {A: 3,
    /// B: 0, C: 2}: B is skipped, the selection is 5, the bar value is 0.5, and select-all stays
    /// visible because 5 &lt; 10.
    /// </summary>
    public void UpdateBlock(Dictionary<UnitId, int> units, int capacity)
    {
        _selectedUnitsNumber = 0;
        _recoveredUnits.Clear();

        var donatePrice = 0.0;
        var donatePriceWithBonus = 0.0;

        foreach (var unit in units)
        {
            if (unit.Value == 0)
                continue;
            _recoveredUnits.Add(unit.Key, unit.Value);
            // Prices are summed as doubles and rounded up once at the end, so a per-unit price of
            // 1.5 for 3 units gives 4.5, which becomes 5. _donatePrice uses the WithBonuses
            // lookup; _donatePriceWithBonus uses the plain one.
            donatePrice += unit.Value * DataHelper.GetUpgradeMoneyForResurrectionWithBonuses(CoreBase.Game.Dictionary.Units[unit.Key]);
            donatePriceWithBonus += unit.Value * DataHelper.GetUpgradeMoneyForResurrection(CoreBase.Game.Dictionary.Units[unit.Key]);
            _selectedUnitsNumber += unit.Value;
        }

        _donatePrice = (int)Math.Ceiling(donatePrice);
        _donatePriceWithBonus = (int)Math.Ceiling(donatePriceWithBonus);

        DonatePrice = Helper.FormatNumberWithSeparator(_donatePrice);
        SelectedUnits = _selectedUnitsNumber;
        SelectedUnitsText = Helper.FormatNumberWithSeparator(_selectedUnitsNumber) + " ";
        TotalUnitsText = " " + Helper.FormatNumberWithSeparator(capacity); 
        // Float division: with capacity 0 this gives infinity, or NaN when nothing is selected,
        // instead of throwing.
        SelectedScrollValue = _selectedUnitsNumber / (float)capacity;
        IsSelectAllVisibility = _selectedUnitsNumber < capacity;

        var bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionResurrectCost);

        // The bonus stays hidden until the forced tutorial has finished, even when a competition
        // bonus is active.
        CompetitionBonus = TutorialManager.Instance.ForceTutorialFinished && bonus > 0;

        // The paths come from the virtual getters, so subclasses with another prefab layout can
        // point to their own container and icon. If either object is missing, the hint
        // registration is left as it was.
        var goCompetitionBonusContainer = Instance.transform.Find(GetPathCompetitionContainer());

        if (goCompetitionBonusContainer != null)
        {
            var goContainer = goCompetitionBonusContainer.gameObject;
            var goIconContainer = Instance.transform.Find(GetPathCompetitionIcon());

            if (goIconContainer != null)
            {
                var goIcon = goIconContainer.gameObject;

                if (CompetitionBonus)
                {
                    // Registers the icon with its container so that using it calls BonusClick,
                    // which fills the hint text. When the bonus is off, the target under id 0 is
                    // removed instead.
                    _hint.RegisterTarget(goIcon, goContainer, this, BonusClick);
                }
                else
                {
                    _hint.UnregisterTarget(0);
                }
            }
        }
    }

    protected virtual string GetPathCompetitionContainer()
    {
        return "ResurrectBlock/Back/CompetitionBonus";
    }

    protected virtual string GetPathCompetitionIcon()
    {
        return "ResurrectBlock/Back/DonateIcon/CompetitionBonusIcon";
    }

    /// <summary>
    /// Builds the hint text from _donatePriceWithBonus and the current bonus percentage. Each part
    /// is wrapped in a bracketed hex colour tag that [-] closes.
    /// </summary>
    void BonusClick()
    {
        var bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionResurrectCost);

        PanelData data = new PanelData();
        data.Set("text", "[C1C1BF]" + Helper.FormatNumberWithSeparator(_donatePriceWithBonus) + 
            "[-][909BB0] - " + Helper.FormatPercent(bonus.ToString()) + "[-]");
        _hint.SetData(data);
    }
}
