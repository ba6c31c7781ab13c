/*
 * List row for one wounded unit type in the hospital heal list. It looks up the unit in the game
 * dictionary, shows its name, image and tier, and hosts a SliderContext for choosing how many to
 * heal. Each slider change runs UpdateUnits, which raises UnitsValueChanged with the unit id and
 * the selected count for the owning panel. Every row handles a shared keyboard event, and only the
 * row whose input field is focused adjusts its parent ListBox. Clean undoes the subscriptions made
 * in CreateControls.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections;
using UnityEngine;

public class HospitalUnitItem : BaseBlock
{
    /// <summary>
    /// Raised with the unit id and the slider's selected count. Clean sets it to null so a cleaned
    /// row no longer notifies earlier listeners.
    /// </summary>
    public event Parameter2Handler<UnitId, int> UnitsValueChanged;

    bool _isUpdateByInput;
    bool _isUpdateBySlider;

    /// <summary>
    /// Null when the id given to the constructor is not in the game dictionary; CreateControls then
    /// cleans the row and builds nothing.
    /// </summary>
    protected readonly DictionaryInfo.Unit _unit;
    
    #region Duration property change event implementation
    public event ParameterHandler<bool> ThumbPressChanged;

    #endregion

    #region Ez properties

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

    private readonly Property<string> _privateNamePriceWordProperty = new Property<string>();

    public Property<string> NamePriceWordProperty
    {
        get { return _privateNamePriceWordProperty; }
    }

    public string NamePriceWord
    {
        get { return NamePriceWordProperty.GetValue(); }
        set { NamePriceWordProperty.SetValue(value); }
    }

    private readonly Property<int> _privatePriceProperty = new Property<int>();

    public Property<int> PriceProperty
    {
        get { return _privatePriceProperty; }
    }

    public int Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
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
    /// selected count of 0. Before that, as in the constructor, only the field is stored.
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

    public HospitalUnitItem(UnitId unitId, int count)
        : base("BuildingsPanel/Hospital/HospitalHealUnitItem")
    {
        // TryGetValue leaves _unit null for a missing id instead of throwing.
        CoreBase.Game.Dictionary.Units.TryGetValue(unitId, out _unit);
        MaxRecoverUnitsNumber = count;
    }
    
    /// <summary>
    /// Passes the row's full count, not the slider selection, to the kill dialog along with the
    /// city and the unit id.
    /// </summary>
    public void KillClick()
    {
        SoundManager.Instance.PlaySoundByName("lazareth_click_delete");

        var panelDat = new PanelData { CityId = Data.CityId };
        panelDat.Set("unitId", UnitId);
        panelDat.Set("count", MaxRecoverUnitsNumber);

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HospitalKillDialog>(), panelDat, -1f);

    }

    private void UpdateUnits()
    {
        if (UnitsValueChanged != null)
        {
            UnitsValueChanged(_unit.Id, Slider.SelectedCount);
        }
    }

    /// <summary>
    /// The null check comes before base.CreateControls, so a row for an unknown unit never builds
    /// its view. Clean still works on that path, because removing a keyboard handler that was never
    /// added does nothing.
    /// </summary>
    protected override void CreateControls()
    {
        if (_unit == null)
        {
            Clean();
            return;
        }

        base.CreateControls();

        SetUnitImage(_unit);
        Name = DataHelper.GetUnitName(_unit);
        IsLimit = false;
       
        _isUpdateByInput = true;
        // KeyboardWrapper is shared, so every row receives this event. Clean must remove the
        // handler, or a cleaned row keeps reacting.
        KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;
        
        UpdateUnits();
        UpdateSlider();
        UpdateTier();
    }

    protected virtual void UpdateTier()
    {
        Tier = UIConsts.Instance.GetTierNumberString(_unit);
    }

    /// <summary>
    /// Init receives UpdateUnits as its callback; this is how slider changes reach
    /// UnitsValueChanged.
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

        if (Slider != null)
            Slider.Dispose();

        UnitsValueChanged = null;

        // Coroutines are started on PanelManager.Instance, so they must be stopped there as well.
        if (_keyboardVisibleCoroutine != null)
            PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);

        _keyboardVisibleCoroutine = null;
        KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;
    }

    IEnumerator _keyboardVisibleCoroutine;

    /// <summary>
    /// Runs in every subscribed row, so it exits unless this row's object exists, is active in the
    /// hierarchy, and has the UIInputEx that is currently selected. Unity's bool conversion makes
    /// !Instance true for a destroyed object as well as for null.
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

        // The list's free scrolling follows keyboard visibility: on while the keyboard is shown,
        // off when it is hidden.
        listBox.AllowAnyScrollPosition = v;

        // Any earlier coroutine is stopped first so that only one runs at a time; when the
        // keyboard hides, nothing new starts.
        if (_keyboardVisibleCoroutine != null)
            PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);

        _keyboardVisibleCoroutine = null;
        
        if (!v)
        {
            return;
        }

        // The coroutine is stored as it starts, so the next event or Clean can stop it.
        PanelManager.Instance.StartCoroutine(_keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(listBox, input.transform, 0));
    }
}
