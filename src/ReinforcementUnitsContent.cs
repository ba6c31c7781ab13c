/*
 * Summary bar for reinforcements: keeps a running unit total and the embassy capacity and shows
 * both as text plus a ratio value for the view. The list calls ResetCount, then UpdateBlock once
 * per row, and each call republishes all three values.
 */
using EZData;
using UnityEngine;

public class ReinforcementUnitsContent : DynamicControl
{
    private int _unitsCount;
    private int _capacity;
        
    private readonly Property<string> _privateSelectedUnitsTextProperty = new Property<string>();

    private readonly Property<string> _privateTotalUnitsTextProperty = new Property<string>();

    private readonly Property<string> _privateCapacityTextProperty = new Property<string>();

    private readonly Property<float> _privateSelectedScrollValueProperty = new Property<float>();

    public ReinforcementUnitsContent( string prefab = null, string caption = "")
        : base(!string.IsNullOrEmpty(prefab) ? prefab : "BuildingsPanel/Embassy/UnitsCapacity")
    {
        // A caption with a slash is rejoined around a spaced slash, e.g. "Total/Max" becomes
        // "Total / Max"; text after a second slash is dropped and a caption without a slash is
        // used unchanged.
        var strings = caption.Split('/');
        CapacityText = strings[0] + (strings.Length > 1 ? (" / " + strings[1]) : string.Empty);
    }

    public Property<string> SelectedUnitsTextProperty
    {
        get { return _privateSelectedUnitsTextProperty; }
    }

    public string SelectedUnitsText
    {
        get { return SelectedUnitsTextProperty.GetValue(); }
        set { SelectedUnitsTextProperty.SetValue(value); }
    }

    public Property<string> TotalUnitsTextProperty
    {
        get { return _privateTotalUnitsTextProperty; }
    }

    public string TotalUnitsText
    {
        get { return TotalUnitsTextProperty.GetValue(); }
        set { TotalUnitsTextProperty.SetValue(value); }
    }

    public Property<string> CapacityTextProperty
    {
        get { return _privateCapacityTextProperty; }
    }

    public string CapacityText
    {
        get { return CapacityTextProperty.GetValue(); }
        set { CapacityTextProperty.SetValue(value); }
    }

    public Property<float> SelectedScrollValueProperty
    {
        get { return _privateSelectedScrollValueProperty; }
    }

    public float SelectedScrollValue
    {
        get { return SelectedScrollValueProperty.GetValue(); }
        set { SelectedScrollValueProperty.SetValue(value); }
    }

    public void ResetCount()
    {
        _unitsCount = 0;
        UpdateData();
    }

    public void UpdateBlock(int unitsCount, int capacity)
    {
        // Counts add up across calls while capacity is overwritten, e.g. rows of 100 and 250 with
        // capacity 1000 end at a total of 350.
        _unitsCount += unitsCount;
        _capacity = capacity;
        UpdateData();
    }

    private void UpdateData()
    {
        // Ratio of total to capacity, e.g. 350 and 1000 give 0.35; with capacity 0 the float
        // division gives infinity, or NaN when the total is also 0, rather than throwing.
        SelectedScrollValue = _unitsCount/(float) _capacity;
        SelectedUnitsText = Helper.FormatNumberWithSeparator(_unitsCount) + " ";
        TotalUnitsText = " " + Helper.FormatNumberWithSeparator(_capacity);
    }
}
