/*
 * A text line in an ornament prefab, its text wrapped in a color markup prefix and a closing [-]
 * tag.
 */
using EZData;

public class TextWithOrnament : DynamicControl
{
    public TextWithOrnament(string text, string textColor = "[838181]", string prefab = "Common/TextWithOrnament") : base(prefab)
    {
        // Only the constructor wraps the text. Assigning Text later replaces the whole string
        // without the color markup.
        Text = string.Format("{0}{1}[-]", textColor, text);
    }

    public Property<string> TextProperty = new Property<string>();
    public string Text
    {
        get { return TextProperty.Value; }
        set { TextProperty.Value = value; }
    }

    public UnityEngine.Color TextColor { get; set; }
}
