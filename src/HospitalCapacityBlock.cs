/*
 * Shows how many units are selected against the hospital's capacity, using two fill values and an
 * add-all or remove button. UpdateBlock takes the selected, total and capacity counts and derives
 * the fill ratios, the labels and the button caption. SelectAllClick raises SelectAllUnitsChanged
 * or RemoveAllUnitsChanged depending on the caption currently shown, so its effect follows the
 * last UpdateBlock call. Subscribers receive no arguments.
 */
using Data;

public class HospitalCapacityBlock : DynamicControl 
{
    public HospitalCapacityBlock() : base ("BuildingsPanel/Hospital/HospitalCapacityBlock")
    {
    }

    #region bindable properties
    /// <summary>
    /// Same bindable pattern as elsewhere: a readonly EZData.Property for the view, a getter
    /// exposing it, and a plain property reading and writing its value.
    /// </summary>
    private readonly EZData.Property<int> _privateSelectedUnitsProperty = new EZData.Property<int>();
    public EZData.Property<int> SelectedUnitsProperty
    {
        get { return _privateSelectedUnitsProperty; }
    }

    public int SelectedUnits
    {
        get { return SelectedUnitsProperty.GetValue(); }
        set { SelectedUnitsProperty.SetValue(value); }
    }

    private readonly EZData.Property<int> _privateTotalUnitsProperty = new EZData.Property<int>();
    public EZData.Property<int> TotalUnitsProperty
    {
        get { return _privateTotalUnitsProperty; }
    }

    public int TotalUnits
    {
        get { return TotalUnitsProperty.GetValue(); }
        set { TotalUnitsProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateSelectedUnitsTextProperty = new EZData.Property<string>();
    public EZData.Property<string> SelectedUnitsTextProperty
    {
        get { return _privateSelectedUnitsTextProperty; }
    }

    public string SelectedUnitsText
    {
        get { return SelectedUnitsTextProperty.GetValue(); }
        set { SelectedUnitsTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTotalUnitsTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TotalUnitsTextProperty
    {
        get { return _privateTotalUnitsTextProperty; }
    }

    public string TotalUnitsText
    {
        get { return TotalUnitsTextProperty.GetValue(); }
        set { TotalUnitsTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateAddAllButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> AddAllButtonTextProperty
    {
        get { return _privateAddAllButtonTextProperty; }
    }

    public string AddAllButtonText
    {
        get { return AddAllButtonTextProperty.GetValue(); }
        set { AddAllButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateWoundedCapacityTextProperty = new EZData.Property<string>();
    public EZData.Property<string> WoundedCapacityTextProperty
    {
        get { return _privateWoundedCapacityTextProperty; }
    }

    public string WoundedCapacityText
    {
        get { return WoundedCapacityTextProperty.GetValue(); }
        set { WoundedCapacityTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<float> _privateSelectedScrollValueProperty = new EZData.Property<float>();
    public EZData.Property<float> SelectedScrollValueProperty
    {
        get { return _privateSelectedScrollValueProperty; }
    }

    public float SelectedScrollValue
    {
        get { return SelectedScrollValueProperty.GetValue(); }
        set { SelectedScrollValueProperty.SetValue(value); }
    }

    private readonly EZData.Property<float> _privateTotalScrollValueProperty = new EZData.Property<float>();
    public EZData.Property<float> TotalScrollValueProperty
    {
        get { return _privateTotalScrollValueProperty; }
    }

    public float TotalScrollValue
    {
        get { return TotalScrollValueProperty.GetValue(); }
        set { TotalScrollValueProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateIsAvailableProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsAvailableProperty
    {
        get { return _privateIsAvailableProperty; }
    }

    public bool IsAvailable
    {
        get { return IsAvailableProperty.GetValue(); }
        set { IsAvailableProperty.SetValue(value); }
    }
    #endregion
    
    protected override void CreateControls()
    {
        base.CreateControls();
        AddAllButtonText = Language.Common.AddAll;
        // The localized string must contain at least one '/', or reading sArray[1] throws. Only
        // the first two parts are kept, so "A/B/C" becomes "A/B".
        string s = Language.Lazaret_Dialog.WoundedAndCapacity;
        string[] sArray = s.Split('/');
        WoundedCapacityText = sArray[0] + "/" + sArray[1];
    }

    public void SelectAllClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false);
        // The choice rests on the caption string, so it only works if the AddAll and
        // RemoveSelected texts differ.
        if (AddAllButtonText == Language.Common.AddAll)
        {
            // Checked for null because the event may have no subscribers.
            if (SelectAllUnitsChanged != null)
            {
                SelectAllUnitsChanged();
            }
        }
        else
        {
            if (RemoveAllUnitsChanged != null)
            {
                RemoveAllUnitsChanged();
            }
        }
    }

    public void UpdateBlock(int selectedUnits, int totalUnits, int capacity)
    {
        SelectedUnits = selectedUnits;

        // Ratios are clamped at 1. For example, 150 units with capacity 200 gives 0.75, and 250
        // gives 1. With capacity 0, a count of 0 divides 0 by 0 as floats and gives NaN, while any
        // positive count gives 1.
        TotalScrollValue = totalUnits <= capacity ? (float)totalUnits / (float)capacity : 1;
        SelectedScrollValue = selectedUnits <= capacity ? (float)selectedUnits / (float)capacity : 1;

        // RemoveSelected appears only when every unit is selected and there is at least one. For
        // example, 5 of 5 shows RemoveSelected, while 3 of 5 and 0 of 0 show AddAll.
        AddAllButtonText = totalUnits == selectedUnits
                               ? totalUnits > 0 ? Language.Common.RemoveSelected : Language.Common.AddAll
                               : Language.Common.AddAll;
        Helper.FormatNumberWithSeparator(totalUnits);
        SelectedUnitsText = Helper.FormatNumberWithSeparator(selectedUnits) + " ";
        // This label shows the capacity, while TotalUnits below stores the unit count.
        TotalUnitsText = " " + Helper.FormatNumberWithSeparator(capacity);
        TotalUnits = totalUnits;
    }

    /// <summary>
    /// Raised by SelectAllClick when the caption reads AddAll. RemoveAllUnitsChanged is raised for
    /// any other caption.
    /// </summary>
    public event EmptyHandler SelectAllUnitsChanged;
    public event EmptyHandler RemoveAllUnitsChanged;
}
