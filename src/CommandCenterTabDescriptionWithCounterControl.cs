/*
 * Binds three strings to the counter description view: the explanation, the caption of the count
 * and the count itself.
 */
using EZData;

/// <summary>A command centre tab's explanation with a count under it, such as the units on march.</summary>
public class CommandCenterTabDescriptionWithCounterControl : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateCounterCaptionProperty = new Property<string>();
    /// <summary>
    /// The count is held as text and is not set by the constructor. The caller assigns it, already
    /// formatted, and assigns it again whenever it changes.
    /// </summary>
    private readonly Property<string> _privateUnitsCountProperty = new Property<string>();

    /// <summary>
    /// Text and caption are fixed at construction unless they are changed through their properties.
    /// </summary>
    public CommandCenterTabDescriptionWithCounterControl(string text, string counterCaption)
        : base("BuildingsPanel/CommandCenter/TabDescriptionWithCounter")
    {
        Text = text;
        CounterCaption = counterCaption;
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> CounterCaptionProperty { get { return _privateCounterCaptionProperty; } }
    public string CounterCaption
    {
        get { return CounterCaptionProperty.GetValue(); }
        set { CounterCaptionProperty.SetValue(value); }
    }

    public Property<string> UnitsCountProperty { get { return _privateUnitsCountProperty; } }
    public string UnitsCount
    {
        get { return UnitsCountProperty.GetValue(); }
        set { UnitsCountProperty.SetValue(value); }
    }
}
