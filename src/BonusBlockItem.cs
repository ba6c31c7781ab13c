/*
 * Provides a reusable row control for one bonus entry, built from the "Blocks/BonusItem" prefab.
 * The row's icon, texts, current and next values, scroll values and display flags are exposed as
 * bindable Property objects. Layout size, colors, the plus sign and the distance suffix all come
 * from an IBonusBlockItemHelper, which is resolved from the IoC container when the control is
 * constructed. GetStringByValueType turns a current and a next number into a color-tagged string.
 * Each segment of that string opens with a bracketed color and closes with "[-]", and subclasses
 * can override the method.
 */
using EZData;
using Veltelix;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class BonusBlockItem : DynamicControl
{
    /// <summary>
    /// PreferableSize and GetStringByValueType both read from this helper and do not check it for
    /// null. Layout size and styling can therefore change without editing this class.
    /// </summary>
    protected IBonusBlockItemHelper _helper;

    protected BonusBlockItem()
        : base("Blocks/BonusItem")
    {
        _helper = IoCSetup.Resolve<IBonusBlockItemHelper>();
    }

    /// <summary>
    /// The base GetStringByValueType only tests for General, Km and Percentage. None, Number, Text
    /// and FromSeconds all take the same default path there.
    /// </summary>
    protected enum BonusValueType
    {
        None,
        Number,
        Percentage,
        Km,
        General,
        Text,
        FromSeconds
    }

    public override Point PreferableSize
    {
        // The helper receives both this control and the size computed by the base class, so it can
        // adjust or replace the prefab's size.
        get { return _helper.PreferableSize(this, base.PreferableSize); }
    }
    
    /// <summary>
    /// Every value below follows one pattern. A readonly Property field holds the value, the
    /// ...Property getter exposes it for data binding, and the plain property reads and writes
    /// through GetValue and SetValue, so code and bindings see the same value.
    /// </summary>
    private readonly Property<Texture2D> _privateBonusIconProperty = new Property<Texture2D>();
    public Property<Texture2D> BonusIconProperty
    {
        get { return _privateBonusIconProperty;}
    }
    public Texture2D BonusIcon
    {
        get { return BonusIconProperty.GetValue(); }
        set { BonusIconProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateBonusIconNameProperty = new Property<string>();
    public Property<string> BonusIconNameProperty
    {
        get { return _privateBonusIconNameProperty;}
    }
    public string BonusIconName
    {
        get { return BonusIconNameProperty.GetValue(); }
        set { BonusIconNameProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateBonusTextProperty = new Property<string>();
    public Property<string> BonusTextProperty
    {
        get { return _privateBonusTextProperty;}
    }
    public string BonusText
    {
        get { return BonusTextProperty.GetValue(); }
        set { BonusTextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateCurrentBonusValueProperty = new Property<string>();
    public Property<string> CurrentBonusValueProperty
    {
        get { return _privateCurrentBonusValueProperty;}
    }
    public string CurrentBonusValue
    {
        get { return CurrentBonusValueProperty.GetValue(); }
        set { CurrentBonusValueProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateNextBonusValueProperty = new Property<string>();
    public Property<string> NextBonusValueProperty
    {
        get { return _privateNextBonusValueProperty;}
    }
    public string NextBonusValue
    {
        get { return NextBonusValueProperty.GetValue(); }
        set { NextBonusValueProperty.SetValue(value); }
    }
    
    private readonly Property<float> _privateCurrentBonusScrollValueProperty = new Property<float>();
    public Property<float> CurrentBonusScrollValueProperty
    {
        get { return _privateCurrentBonusScrollValueProperty;}
    }
    public float CurrentBonusScrollValue
    {
        get { return CurrentBonusScrollValueProperty.GetValue(); }
        set { CurrentBonusScrollValueProperty.SetValue(value); }
    }
    
    private readonly Property<float> _privateNextBonusScrollValueProperty = new Property<float>();
    public Property<float> NextBonusScrollValueProperty
    {
        get { return _privateNextBonusScrollValueProperty;}
    }
    public float NextBonusScrollValue
    {
        get { return NextBonusScrollValueProperty.GetValue(); }
        set { NextBonusScrollValueProperty.SetValue(value); }
    }
    private readonly Property<bool> _privateIsScrollBarProperty = new Property<bool>();
    public Property<bool> IsScrollBarProperty
    {
        get { return _privateIsScrollBarProperty;}
    }
    /// <summary>
    /// GetStringByValueType also reads this flag. When it is true, the current value is drawn in
    /// DefaultColor even when no improvement follows.
    /// </summary>
    public bool IsScrollBar
    {
        get { return IsScrollBarProperty.GetValue(); }
        set { IsScrollBarProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateIsCheckMarkProperty = new Property<bool>();
    public Property<bool> IsCheckMarkProperty
    {
        get { return _privateIsCheckMarkProperty;}
    }
    public bool IsCheckMark
    {
        get { return IsCheckMarkProperty.GetValue(); }
        set { IsCheckMarkProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateMarkEnableProperty = new Property<bool>();
    public Property<bool> MarkEnableProperty
    {
        get { return _privateMarkEnableProperty;}
    }
    public bool MarkEnable
    {
        get { return MarkEnableProperty.GetValue(); }
        set { MarkEnableProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateBottomLineVisibleProperty = new Property<bool>();
    public Property<bool> BottomLineVisibleProperty
    {
        get { return _privateBottomLineVisibleProperty;}
    }
    public bool BottomLineVisible
    {
        get { return BottomLineVisibleProperty.GetValue(); }
        set { BottomLineVisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateAlignTextToRightProperty = new Property<bool>();
    public Property<bool> AlignTextToRightProperty
    {
        get { return _privateAlignTextToRightProperty; }
    }
    public bool AlignTextToRight
    {
        get { return AlignTextToRightProperty.GetValue(); }
        set { AlignTextToRightProperty.SetValue(value); }
    }

    /// <summary>
    /// Returns an empty string when value is negative. Otherwise it builds one color segment for
    /// the current value and, when an improvement exists, a second segment for the difference.
    /// Example: Number type, value 10, nextValue 15, needPlus true. improveValue is 5, so the
    /// result is [DefaultColor], PlusSign, formatted 10, [-], then [ImproveColor], " + ", formatted
    /// 5, [-].
    /// </summary>
    protected virtual string GetStringByValueType(float value, float nextValue, BonusValueType valueType, bool needPlus, bool needX = false)
    {
        if (value < 0)
            return string.Empty;

        string prefix = needPlus ? _helper.PlusSign : string.Empty;
        // When nextValue is below value, the separator is a single space and the difference passed
        // on is negative.
        string plus = nextValue > value ? " + " : " ";
        string multiply = needX ? "x" : string.Empty;
        float improveValue = nextValue - value;

        // The improvement segment appears only for non-General types whose difference and next
        // value are both non-zero. With value 10 and nextValue 10, or with nextValue 0, the
        // segment is dropped.
        bool needImproveValue = valueType != BonusValueType.General
            && !Mathf.Approximately(improveValue, 0)
            && !Mathf.Approximately(nextValue, 0);

        var valueText = new System.Text.StringBuilder();

        // The first segment uses DefaultColor when an improvement follows, for Km, or in
        // scroll-bar mode. In every other case it uses ImproveColorWithoutProgress.
        valueText.AppendFormat("[{0}]",
            needImproveValue || valueType == BonusValueType.Km || IsScrollBar ?
            _helper.DefaultColor :
            _helper.ImproveColorWithoutProgress);

        // The order is multiplier, plus sign, then number. General shows nextValue instead of
        // value, and the last formatter argument is true only for Percentage.
        valueText.AppendFormat("{0}{1}{2}",
            multiply,
            prefix,
            Helper.FormatNumberWithSeparator(
            valueType == BonusValueType.General ? nextValue : value,
            ",",
            valueType == BonusValueType.Percentage));

        // The distance unit goes inside the color segment, before "[-]". The improvement segment
        // repeats it.
        if (valueType == BonusValueType.Km)
            valueText.Append(_helper.Distance);

        valueText.Append("[-]");

        if (needImproveValue)
        {
            valueText.AppendFormat("[{0}]", _helper.ImproveColor);

            valueText.AppendFormat(plus + "{0}", Helper.FormatNumberWithSeparator(
                improveValue,
                ",",
                valueType == BonusValueType.Percentage));

            if (valueType == BonusValueType.Km)
                valueText.Append(_helper.Distance);

            valueText.Append("[-]");
        }

        return valueText.ToString();
    }
}
