/*
 * List row for one fallen unit type in the hospital resurrection list. Like the heal row, it
 * resolves the unit from the game dictionary, hosts a SliderContext whose changes call
 * UpdateUnits, and reports the selected count through UnitsValueChanged; here UpdateUnits also
 * refreshes the per-unit and selected-total gold prices. It also tracks the competition
 * resurrection-cost bonus: CreateControls subscribes to CompetitionsManager.Changed, which
 * re-evaluates the CompetitionBonus flag, and the two bonus click methods fill the hint text.
 * Clean removes the subscriptions and the hint targets tied to this unit.
 */
using System.Collections;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Braredex.Vikings.Server.API;

public class HospitalUnitResurrectionItem : BaseBlock
{
    public event Parameter2Handler<UnitId, int> UnitsValueChanged;

    bool _isUpdateByInput;
    bool _isUpdateBySlider;

    protected readonly DictionaryInfo.Unit _unit;
    /// <summary>
    /// Fetched from panel data in CreateControls. It stays null if the row is cleaned before that
    /// point, which Clean checks.
    /// </summary>
    protected HintControl _hint;
    
    #region EZ Properties

    private readonly Property<string> _privateNameProperty = new Property<string>();
    
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateUnitIconProperty = new Property<Texture2D>();

    public Property<Texture2D> UnitIconProperty
    {
        get { return _privateUnitIconProperty; }
    }

    public Texture2D UnitIcon
    {
        get { return UnitIconProperty.GetValue(); }
        set { UnitIconProperty.SetValue(value); }
    }

    private readonly Property<string> _privateUnitPriceProperty = new Property<string>();

    public Property<string> UnitPriceProperty
    {
        get { return _privateUnitPriceProperty; }
    }

    public string UnitPrice
    {
        get { return UnitPriceProperty.GetValue(); }
        set { UnitPriceProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSelectedUnitsPriceProperty = new Property<string>();

    public Property<string> SelectedUnitsPriceProperty
    {
        get { return _privateSelectedUnitsPriceProperty; }
    }

    public string SelectedUnitsPrice
    {
        get { return SelectedUnitsPriceProperty.GetValue(); }
        set { SelectedUnitsPriceProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }
    
    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }
    
    /// <summary>
    /// True only after the forced tutorial has finished and a competition resurrection-cost bonus
    /// above zero is active.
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

    private readonly Property<string> _privateTierProperty = new Property<string>();

    public Property<string> TierProperty
    {
        get { return _privateTierProperty; }
    }

    public string Tier
    {
        get { return TierProperty.GetValue(); }
        set { TierProperty.SetValue(value); }
    }

    #endregion

    #region Ez Variable Contexts

    /// <summary>
    /// Starts with a null value. UpdateSlider creates the SliderContext on first use and reuses it
    /// afterwards.
    /// </summary>
    public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);
    #endregion

    #region Dependency Properties

    public SliderContext Slider
    {
        get { return (SliderContext)SliderEzVariableContext.Value; }
        set { SliderEzVariableContext.Value = value; }
    }

    public UnitId UnitId
    {
        get { return _unit.Id; }
    }

    public bool IsLimit { get; set; }

    private int _maxRecoverUnitsNumber;

    /// <summary>
    /// Once the slider exists, setting this re-initializes the slider with the new maximum and a
    /// selected count of 0. In the constructor the slider is still null, so only the field is
    /// stored.
    /// </summary>
    public int MaxRecoverUnitsNumber
    {
        get { return _maxRecoverUnitsNumber; }
        set
        {
            _maxRecoverUnitsNumber = value;

            if (Slider != null)
            {
                UpdateSlider();
            }
        }
    }

    #endregion

    #region Duration property change event implementation
    public event ParameterHandler<bool> ThumbPressChanged;

    #endregion

    public HospitalUnitResurrectionItem(UnitId unitId, int count)
        : base("BuildingsPanel/Hospital/HospitalResurrectUnitItem")
    {
        // TryGetValue leaves _unit null for an id missing from the dictionary instead of throwing.
        CoreBase.Game.Dictionary.Units.TryGetValue(unitId, out _unit);
        MaxRecoverUnitsNumber = count;
    }

    /// <summary>
    /// The per-unit price uses the WithBonuses lookup, and the total multiplies it by the selected
    /// count, so 120 per unit with 5 selected shows 600. Without a slider the total is 0, which can
    /// happen on the call from CreateControls that runs before UpdateSlider.
    /// </summary>
    protected void UpdateUnits()
    {
        UnitPrice = Helper.FormatNumberWithSeparator(DataHelper.GetUpgradeMoneyForResurrectionWithBonuses(_unit));
        var totalPrice = DataHelper.GetUpgradeMoneyForResurrectionWithBonuses(_unit) * (Slider != null ? Slider.SelectedCount : 0);
        SelectedUnitsPrice = Helper.FormatNumberWithSeparator(totalPrice);
        
        if (UnitsValueChanged != null)
        {
            UnitsValueChanged(_unit.Id, Slider.SelectedCount);
        }
    }

    /// <summary>
    /// The hint is fetched only after the null-unit check, so an unknown unit leaves _hint null.
    /// </summary>
    protected override void CreateControls()
    {
        if (_unit == null)
        {
            Clean();
            return;
        }

        base.CreateControls();

        _hint = Data.Get<HintControl>("hint");
        
        SetUnitImage(_unit);
        Name = DataHelper.GetUnitName(_unit);
        IsLimit = false;
       
        _isUpdateByInput = true;
        KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;
        
        UpdateUnits();
        UpdateSlider();
        UpdateCompetitionBonus();
        UpdateTier();
        // Subscribed last. Clean removes it, and removing it on the early path, where it was never
        // added, does nothing.
        CoreBase.Game.CompetitionsManager.Changed += CompetitionChangedHandler;
    }

    /// <summary>
    /// Init receives UpdateUnits as its callback, so every slider change refreshes the prices and
    /// raises UnitsValueChanged.
    /// </summary>
    private void UpdateSlider(int selectedUnits = 0)
    {
        Slider = Slider ?? new SliderContext();
        Slider.Init(selectedUnits, _maxRecoverUnitsNumber, 0, this, UpdateUnits);
    }

    protected virtual void SetUnitImage(DictionaryInfo.Unit unit)
    {
        SetImage(ImageProperty, DataHelper.GetUnitIcon(unit));
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CompetitionsManager.Changed -= CompetitionChangedHandler;
        // Hint targets are keyed by the unit id and by the unit id plus 10000, so an id that casts
        // to 7 clears ids 7 and 10007. Both fields are checked because Clean also runs from the
        // early path in CreateControls.
        if (_hint != null && _unit != null)
        {
            _hint.UnregisterTarget((int)_unit.Id);
            _hint.UnregisterTarget(10000 + (int)_unit.Id);
        }

        if (Slider != null)
            Slider.Dispose();

        // Drops all listeners so a cleaned row no longer reports counts.
        UnitsValueChanged = null;

        // Coroutines are started on PanelManager.Instance, so they must be stopped there as well.
        if (_keyboardVisibleCoroutine != null)
            PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);

        _keyboardVisibleCoroutine = null;
        KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;
    }

    IEnumerator _keyboardVisibleCoroutine;

    /// <summary>
    /// Every subscribed row receives the shared keyboard event. This one acts only if its object
    /// exists, is active in the hierarchy, and owns the selected UIInputEx.
    /// </summary>
    void KeyboardVisibleChangedHandler(bool v)
    {
        if (!Instance || !Instance.activeInHierarchy)
        {
            return;
        }

        var input = Instance.GetComponentInChildren<UIInputEx>();

        if (!input)
        {
            CoreBase.LogWarning("Failed to fint UIInputEx");
            return;
        }

        if (UIInputEx.selection != input)
        {
            return;
        }

        var listBox = FindParent<ListBox>();

        if (listBox == null)
        {
            CoreBase.LogWarning("Failed to find parent ListBox");
            return;
        }

        // Free scrolling of the parent list is on while the keyboard is shown and off when it is
        // hidden.
        listBox.AllowAnyScrollPosition = v;

        // Stops any earlier coroutine so only one runs; on hide the method returns without
        // starting a new one.
        if (_keyboardVisibleCoroutine != null)
            PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
        
        _keyboardVisibleCoroutine = null;

        if (!v)
        {
            return;
        }

        // Stored as it starts, so the next event or Clean can stop it.
        PanelManager.Instance.StartCoroutine(_keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(listBox, input.transform, 0));
    }

    /// <summary>
    /// Keeps the bonus flag current when competitions change while the row is alive.
    /// </summary>
    void CompetitionChangedHandler()
    {
        UpdateCompetitionBonus();
    }

    /// <summary>
    /// Hint text for one unit: the price from the plain GetUpgradeMoneyForResurrection lookup, not
    /// the WithBonuses one shown in UnitPrice, followed by the bonus percentage, each in bracketed
    /// colour tags closed by [-].
    /// </summary>
    protected void BonusUnitClick()
    {
        var bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionResurrectCost);

        PanelData data = new PanelData();
        data.Set("text", "[FFE49C]" + Helper.FormatNumberWithSeparator(DataHelper.GetUpgradeMoneyForResurrection(_unit)) +
            "[-][FEDF03] - " + Helper.FormatPercent(bonus.ToString()) + "[-]");
        _hint.SetData(data);
    }

    /// <summary>
    /// Same as BonusUnitClick, but the plain per-unit price is multiplied by the slider's selected
    /// count, so 150 per unit with 4 selected shows 600.
    /// </summary>
    protected void BonusTotalClick()
    {
        PanelData data = new PanelData();
        var bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionResurrectCost);
        data.Set("text", "[FFE49C]" + Helper.FormatNumberWithSeparator(DataHelper.GetUpgradeMoneyForResurrection(_unit) * Slider.SelectedCount) +
            "[-][FEDF03] - " + Helper.FormatPercent(bonus.ToString()) + "[-]");
        _hint.SetData(data);
    }

    /// <summary>
    /// Virtual so subclasses can change when the flag is shown; the base rule matches
    /// HospitalResurrectBlock: tutorial finished and a bonus above zero.
    /// </summary>
    protected virtual void UpdateCompetitionBonus()
    {
        var bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionResurrectCost);

        CompetitionBonus = TutorialManager.Instance.ForceTutorialFinished && bonus > 0;
    }

    /// <summary>
    /// Virtual so subclasses can show the tier differently; the base takes the string from UIConsts
    /// for this unit.
    /// </summary>
    protected virtual void UpdateTier()
    {
        Tier = UIConsts.Instance.GetTierNumberString(_unit);
    }
}
