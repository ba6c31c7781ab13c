/*
 * Builds the hospital panel that lets the player dismiss units held in recovery. The constructor
 * looks up the unit, and CreateControls fills the bound texts, image and tier and sets up a
 * SliderContext capped at the count passed in. It subscribes to the two recovery events, and Clean
 * must run to unsubscribe them. On either event for this panel's city, the slider is rebuilt with
 * its selection reset to zero. KillClick checks the chosen amount against the user's recovery
 * count, sends the removal request and closes the panel.
 */
using Data;
using EZData;
using UnityEngine;

internal class HospitalKillControl : BaseBlock
{
    /// <summary>
    /// Each EZData property backs a public getter and a plain value wrapper, so the panel prefab
    /// can bind to the property object while code reads and writes plain values.
    /// </summary>
    private readonly EZData.Property<string> _privateMainDescriptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKillDescriptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateUnitNameTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateRedButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateGreyButtonTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Public VariableContext that the prefab binds the slider to; it starts empty and UpdateSlider
    /// fills it on first use.
    /// </summary>
    public readonly EZData.VariableContext<SliderContext> SliderEzVariableContext = new EZData.VariableContext<SliderContext>(null);
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateTierProperty = new EZData.Property<string>();
    /// <summary>
    /// Dictionary entry for the unit; it stays null when the constructor gets UnitId.none.
    /// </summary>
    private readonly DictionaryInfo.Unit _unit;
    /// <summary>
    /// Top of the slider range, fixed at construction; recovery events do not change it.
    /// </summary>
    private int _count;
    private bool _isUpdateBySlider;
    private bool _isUpdateByInput;

    /// <summary>
    /// With UnitId.none the body is skipped, leaving _unit null and every text unset. A found unit
    /// sets the name and both dialog texts, and the early return keeps a null lookup from reaching
    /// _unit.Name.
    /// </summary>
    public HospitalKillControl(Braredex.Vikings.Server.API.Dictionary.UnitId unitId, int count)
        : base("BuildingsPanel/Hospital/HospitalUnitRemove")
    {
        if (unitId != Braredex.Vikings.Server.API.Dictionary.UnitId.none)
        {
            _unit = CoreBase.Game.Dictionary.Units[unitId];
            _count = count;
            if (_unit == null)
                return;
            UnitNameText = _unit.Name;
            MainDescriptionText = Language.Lazaret_Dialog.RidText;
            KillDescriptionText = Language.Lazaret_Dialog.RidConfirmText;
        }
    }

    public EZData.Property<string> MainDescriptionTextProperty
    {
        get { return _privateMainDescriptionTextProperty; }
    }

    public string MainDescriptionText
    {
        get { return MainDescriptionTextProperty.GetValue(); }
        set { MainDescriptionTextProperty.SetValue(value); }
    }

    public EZData.Property<string> KillDescriptionTextProperty
    {
        get { return _privateKillDescriptionTextProperty; }
    }

    public string KillDescriptionText
    {
        get { return KillDescriptionTextProperty.GetValue(); }
        set { KillDescriptionTextProperty.SetValue(value); }
    }

    public EZData.Property<string> UnitNameTextProperty
    {
        get { return _privateUnitNameTextProperty; }
    }

    public string UnitNameText
    {
        get { return UnitNameTextProperty.GetValue(); }
        set { UnitNameTextProperty.SetValue(value); }
    }

    public EZData.Property<string> RedButtonTextProperty
    {
        get { return _privateRedButtonTextProperty; }
    }

    public string RedButtonText
    {
        get { return RedButtonTextProperty.GetValue(); }
        set { RedButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> GreyButtonTextProperty
    {
        get { return _privateGreyButtonTextProperty; }
    }

    public string GreyButtonText
    {
        get { return GreyButtonTextProperty.GetValue(); }
        set { GreyButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public EZData.Property<string> TierProperty
    {
        get { return _privateTierProperty; }
    }

    public string Tier
    {
        get { return TierProperty.GetValue(); }
        set { TierProperty.SetValue(value); }
    }

    public SliderContext Slider
    {
        get { return this.SliderEzVariableContext.Value; }
        set { this.SliderEzVariableContext.Value = value; }
    }

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }

    public void KillClick()
    {
        // Rejects the click when the unit is absent from RecoveryUnits, has zero in recovery, or
        // has fewer than the slider selection; for example, 5 recovering and 6 selected returns
        // with no request sent.
        if (!CoreBase.Game.User.RecoveryUnits.ContainsKey(_unit.Id) || CoreBase.Game.User.RecoveryUnits[_unit.Id] == 0 || CoreBase.Game.User.RecoveryUnits[_unit.Id] < this.Slider.SelectedCount)
            return;
        SoundManager.Instance.PlaySoundByName("lazareth_delete_apply");
        // The city comes from the panel's Data, not from the user's current city, matching the
        // city filter in the recovery handlers.
        CoreBase.Server.Recovery.RemoveUnit(this.Data.CityId, _unit.Id, this.Slider.SelectedCount);
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        SetUnitImage(_unit);
        UpdateTier();
        IsFlexibleWidth = IsFlexibleHeight = true;
        RedButtonText = Language.Common.Yes;
        GreyButtonText = Language.Common.Noo;
        UpdateSlider();
        // These subscriptions keep the panel alive through the game's managers until Clean removes
        // them.
        CoreBase.Game.UnitsManager.RecoveryChanged += RecoveryChangedHandler;
        CoreBase.Game.UnitsManager.RecoveryQueueChanged += RecoveryQueueChangedHandler;
    }

    protected virtual void UpdateTier()
    {
        Tier = UIConsts.Instance.GetTierNumberString(_unit);
    }

    private void UpdateSlider(int selectedUnits = 0)
    {
        // Reuses an existing SliderContext, so the bound VariableContext keeps the same object
        // across refreshes; only the first call creates one.
        Slider = Slider ?? new SliderContext();
        // Passes the selection, _count as the upper value, 1, this control, UpdateValues as the
        // callback, and "{0}" as the label format.
        Slider.Init(selectedUnits, _count, 1, this, UpdateValues, "{0}");
    }

    protected virtual void SetUnitImage(DictionaryInfo.Unit unit)
    {
        this.SetImage(ImageProperty, DataHelper.GetUnitIcon(unit, 0));
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.UnitsManager.RecoveryChanged -= RecoveryChangedHandler;
        CoreBase.Game.UnitsManager.RecoveryQueueChanged -= RecoveryQueueChangedHandler;
    }

    private void RecoveryChangedHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<Braredex.Vikings.Server.API.Dictionary.UnitId> unitsList)
    {
        // Events for other cities, or arriving before Data is set, are ignored.
        if (this.Data == null || cityId != this.Data.CityId)
            return;
        // Called with no argument, so any selection the player made drops back to zero.
        UpdateSlider();
    }

    private void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<string> queueList)
    {
        if (this.Data == null || cityId != this.Data.CityId)
            return;
        UpdateSlider();
    }

    private void UpdateValues()
    {
        // If the unit has left the recovery list, the panel closes itself rather than showing a
        // slider for units that no longer exist.
        if (!CoreBase.Game.User.RecoveryUnits.ContainsKey(this._unit.Id))
            PanelManager.Back();
    }
}
