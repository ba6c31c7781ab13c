/*
 * Shows a single warning text in the warning-message prefab; the text is set at construction and
 * bound through TextProperty.
 */
using EZData;

public class WarningMessageBlock : DynamicControl
{
    public WarningMessageBlock(string text) : base("Common/WarningTextMessageBlock")
    {
        Text = text;
    }

    public Property<string> TextProperty = new Property<string>();
    public string Text
    {
        get { return TextProperty.Value; }
        set { TextProperty.Value = value; }
    }
}
