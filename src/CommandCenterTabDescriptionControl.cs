/*
 * Binds a tab's explanation text and its section, stored as a number, to the tab description view.
 */
using EZData;

/// <summary>The explanation at the top of a command centre tab; the section picks its icon.</summary>
public class CommandCenterTabDescriptionControl : DynamicControl
{
    /// <summary>
    /// Passed to the view as an int: Units is 0 and Marches is 1.
    /// </summary>
    public enum Sections
    {
        Units,
        Marches
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<int> _privateSectionProperty = new Property<int>();

    /// <summary>
    /// Both values are set at construction and can be changed later through the properties.
    /// </summary>
    public CommandCenterTabDescriptionControl(string text, Sections section)
        : base("BuildingsPanel/CommandCenter/TabDescription")
    {
        Text = text;
        Section = (int)section;
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<int> SectionProperty { get { return _privateSectionProperty; } }
    public int Section
    {
        get { return SectionProperty.GetValue(); }
        set { SectionProperty.SetValue(value); }
    }
}
