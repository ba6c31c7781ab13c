/*
 * Shows one unit type in a send list and lets the player pick how many to send through a
 * SliderContext. CreateControls looks the unit up in the game dictionary, fills name, type text
 * and icon, builds the slider over the owned count and runs UpdateCount, which recalculates
 * carrying capacity with hero-dependent bonuses and raises Changed. While the on-screen keyboard
 * is open for this row's input, the parent ListBox may scroll freely and a coroutine brings the
 * input into view; Clean stops that coroutine and disposes the slider.
 */
using System;
using System.Collections;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldSendUnitItem : DynamicControl
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateUnitTypeTextProperty = new Property<string>();
    private readonly Property<bool> _privateIconClickEffectEnableProperty = new Property<bool>();

    /// <summary>
    /// Holds the slider for bound UI; starts empty and is filled by UpdateSlider.
    /// </summary>
    public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);
    private readonly bool _isClickable;

    private bool _isUpdateByButtons;
    private bool _isUpdateBySlider;
    private bool _isUpdateByInput;

    private IEnumerator _keyboardVisibleCoroutine;

    /// <summary>
    /// isClickable gates the detail link and press effect; isHeroSelected feeds the bonus lookups
    /// in UpdateCount. UnitInfo stays null until CreateControls finds the unit in the dictionary.
    /// </summary>
    public WorldSendUnitItem(Data.UnitData unit, bool isClickable = false, bool isHeroSelected = false)
        : base("World/SendUnitItem")
    {
        Unit = unit;
        _isClickable = isClickable;
        IsHeroSelected = isHeroSelected;
    }

    public event Parameter3Handler<UnitId, int, int> Changed;
    public event ParameterHandler<bool> ThumbPressChanged;

    #region Properties
    public Data.UnitData Unit
    {
        get; private set;
    }

    public DictionaryInfo.Unit UnitInfo
    {
        get; private set;
    }
    
    /// <summary>
    /// Reads through Slider, so it needs the slider that CreateControls creates.
    /// </summary>
    public int SelectedCount
    {
        get
        {
            return Slider.SelectedCount;
        }
        
    }

    /// <summary>
    /// Both capacity values start at 0 and are set only by UpdateCount.
    /// </summary>
    public int SelectedCapacity
    {
        get; private set;
    }

    public int SelectedCapacityWithoutCompetitionBonuse
    {
        get; private set;
    }

    public bool IsHeroSelected
    {
        get; set;
    }

    public Property<string> NameProperty
    {
        get
        {
            return _privateNameProperty;
        }
    }

    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }
    
    public Property<Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }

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

    public Property<string> UnitTypeTextProperty
    {
        get
        {
            return _privateUnitTypeTextProperty;
        }
    }

    public string UnitTypeText
    {
        get
        {
            return UnitTypeTextProperty.GetValue();
        }
        set
        {
            UnitTypeTextProperty.SetValue(value);
        }
    }
    
    public Property<bool> IconClickEffectEnableProperty
    {
        get
        {
            return _privateIconClickEffectEnableProperty;
        }
    }

    public bool IconClickEffectEnable
    {
        get
        {
            return IconClickEffectEnableProperty.GetValue();
        }
        set
        {
            IconClickEffectEnableProperty.SetValue(value);
        }
    }

    public SliderContext Slider
    {
        get
        {
            return SliderEzVariableContext.Value;
        }
        set
        {
            SliderEzVariableContext.Value = value;
        }
    }
    #endregion

    /// <summary>
    /// Opens unit details for the current city only on clickable rows; the press handlers below
    /// light the icon effect under the same condition.
    /// </summary>
    public void IconClick()
    {
        if (!_isClickable)
        {
            return;
        }
        PanelManager.OpenUnitDetails(CoreBase.Game.User.CurrentCityId, Unit.Id);
    }

    public void IconOnPressStart()
    {
        if (_isClickable)
        {
            IconClickEffectEnable = true;
        }
    }
    
    public void IconOnPressEnd()
    {
        if (_isClickable)
        {
            IconClickEffectEnable = false;
        }
    }


    public void ChooseAll()
    {
        Slider.SetMaxSliderValue();
    }

    public void UnselectAll()
    {
        Slider.ClearSelected();
    }
    
    public void SelectUnits(int count)
    {
        Slider.SetSelectedCount(count);
    }
    
    #region Redefined methods
    /// <summary>
    /// Removing the keyboard handler does no harm when CreateControls returned early and never
    /// added it.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        Changed = null;
        // Slider exists only once CreateControls has created it.
        if (Slider != null)
        {
            Slider.Dispose();
        }

        if (_keyboardVisibleCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
        }
        _keyboardVisibleCoroutine = null;
        KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // An id missing from the dictionary leaves the row without UnitInfo or a slider;
        // UpdateCount would then fail.
        if (!CoreBase.Game.Dictionary.Units.ContainsKey(Unit.Id))
        {
            return;
        }
        UnitInfo = CoreBase.Game.Dictionary.Units[Unit.Id];
        Name = UnitInfo.Name;
        // UnitTypes is indexed by the integer value of the unit's type.
        UnitTypeText = (string) Language.Units_Dialog.UnitTypes[(int) UnitInfo.Type];
        SetUnitImage(UnitInfo);

        // The slider must exist before UpdateCount, which reads Slider.SelectedCount and
        // UnitInfo.Capacity.
        UpdateSlider();
        UpdateCount();

        KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;
    }

    #endregion

    /// <summary>
    /// Reuses an existing slider and re-initialises it with the starting selection and Unit.Count,
    /// handing over this item and UpdateCount; " {0}" is appended to the label as a format
    /// placeholder.
    /// </summary>
    protected virtual void UpdateSlider(int selectedUnits = 0)
    {
        Slider = Slider ?? new SliderContext();
        Slider.Init(selectedUnits, Unit.Count, 0, this, UpdateCount, Language.BuildingInfo.YouHave + " {0}");
    }

    protected virtual void SetUnitImage(DictionaryInfo.Unit unit)
    {
        SetImage(ImageProperty, DataHelper.GetUnitIcon(unit, 0));
    }

    public virtual void UpdateCount()
    {
        int deltaSelectedUnitsCount = Slider.SelectedCount - SelectedCount;
        float capacityBonus = DataHelper.GetUnitsCapacityBonus(IsHeroSelected, true);
        int deltaCapacity = Mathf.RoundToInt(deltaSelectedUnitsCount * UnitInfo.Capacity * (1 + capacityBonus / 100));

        // Capacity is count × unit capacity × (1 + bonus / 100), rounded: 3 units of capacity 7
        // with a bonus of 15 give 3 × 7 × 1.15 = 24.15, so 24.
        SelectedCapacity = Mathf.RoundToInt(Slider.SelectedCount * UnitInfo.Capacity * (1 + capacityBonus / 100));

        // Same formula, with the bonus fetched with false as second argument, kept as a separate
        // figure.
        float competitionBonus = DataHelper.GetUnitsCapacityBonus(IsHeroSelected, false);
        SelectedCapacityWithoutCompetitionBonuse = Mathf.RoundToInt(Slider.SelectedCount * UnitInfo.Capacity * (1 + competitionBonus / 100));

        if (Changed != null)
        {
            Changed(Unit.Id, deltaSelectedUnitsCount, deltaCapacity);
        }

        // The three update-source flags are cleared after every recalculation.
        _isUpdateByButtons = false;
        _isUpdateByInput = false;
        _isUpdateBySlider = false;
    }
    
    /// <summary>
    /// The coroutine runs on PanelManager.Instance, so it is stopped there; does nothing when none
    /// is running.
    /// </summary>
    public void StopKeyboardVisibleCoroutine()
    {
        if (_keyboardVisibleCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
        }
        _keyboardVisibleCoroutine = null;
    }

    /// <summary>
    /// Acts only for an active row whose own UIInputEx holds the selection, so other rows ignore
    /// the shared keyboard event.
    /// </summary>
    private void KeyboardVisibleChangedHandler(bool v)
    {
        if (!Instance || !Instance.activeInHierarchy)
        {
            return;
        }

        UIInputEx input = Instance.GetComponentInChildren<UIInputEx>();
        if (!input)
        {
            CoreBase.LogWarning("Failed to fint UIInputEx");
            return;
        }
        if (UIInputEx.selection != input)
        {
            return;
        }

        ListBox parentListBox = this.FindParent<ListBox>();
        if (parentListBox == null)
        {
            CoreBase.LogWarning("Failed to find parent ListBox");
            return;
        }

        // Free scrolling is allowed exactly while the keyboard is shown.
        parentListBox.AllowAnyScrollPosition = v;

        // Any earlier coroutine is stopped before a new one starts, so at most one runs per row.
        StopKeyboardVisibleCoroutine();
        
        if (!v)
        {
            return;
        }

        // Stored in the field as it starts so Clean or the next keyboard event can stop it.
        PanelManager.Instance.StartCoroutine(
            _keyboardVisibleCoroutine = 
                Helper.KeyboardShowCoroutine(parentListBox, input.transform));
    }
}
