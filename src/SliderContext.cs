using System;
using EZData;
using UnityEngine;

/// <summary>
/// The model behind a count slider: the count chosen between a minimum and a maximum, the slider's
/// position for it (0..1) and the count's text. Each change of the count calls the owner's
/// handler.
/// </summary>
public class SliderContext : Context
{
    public readonly Property<float> ValueProperty = new Property<float>();
    public float Value
    {
        get { return ValueProperty.GetValue(); }
        set
        {
            ValueProperty.SetValue(Mathf.Clamp01(value));
            SetCount(MinNumber + Mathf.RoundToInt(ValueProperty.GetValue() * (MaxNumber - MinNumber)), false);
        }
    }

    public readonly Property<string> TextProperty = new Property<string>();
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public int SelectedCount { get; private set; }
    public int MaxNumber { get; private set; }
    public int MinNumber { get; private set; }

    private object _owner;
    private Action _changed;
    private string _format = "{0}";

    public void Init(int selected, int max, int min, object owner, Action changed, string format = "{0}")
    {
        MaxNumber = Mathf.Max(min, max);
        MinNumber = min;
        _owner = owner;
        _changed = changed;
        _format = format ?? "{0}";
        SelectedCount = int.MinValue;
        SetCount(selected, true);
    }

    public void SetSelectedCount(int count)
    {
        SetCount(count, true);
    }

    public void SetMaxSliderValue()
    {
        SetCount(MaxNumber, true);
    }

    public void ClearSelected()
    {
        SetCount(MinNumber, true);
    }

    /// <summary>The thumb is let go: it snaps to the position of the count it chose.</summary>
    public void ThumbPressEnd()
    {
        ValueProperty.SetValue(Position(SelectedCount));
    }

    public void Dispose()
    {
        _changed = null;
        _owner = null;
    }

    private void SetCount(int count, bool moveThumb)
    {
        count = Mathf.Clamp(count, MinNumber, MaxNumber);
        if (moveThumb)
            ValueProperty.SetValue(Position(count));
        Text = string.Format(_format, Helper.FormatNumberWithSeparator(count));
        if (count == SelectedCount)
            return;
        SelectedCount = count;
        if (_changed != null)
            _changed();
    }

    private float Position(int count)
    {
        return MaxNumber > MinNumber ? (float)(count - MinNumber) / (MaxNumber - MinNumber) : 0f;
    }
}
