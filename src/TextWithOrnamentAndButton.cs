/*
 * Ornamented text with a bound button caption, whose Click raises the Clicked event.
 */
using EZData;

public class TextWithOrnamentAndButton : TextWithOrnament
{
    public TextWithOrnamentAndButton(string text, string buttonText) : base(text, "[838181]", "Common/TextWithOrnamentAndButton")
    {
        ButtonText = buttonText;
    }

    public event EmptyHandler Clicked;

    public Property<string> ButtonTextProperty = new Property<string>();
    public string ButtonText
    {
        get { return ButtonTextProperty.Value; }
        set { ButtonTextProperty.Value = value; }
    }

    public void Click()
    {
        // Clicked is null when no handler is attached, so the check avoids invoking an empty
        // event.
        if (Clicked != null)
            Clicked();
    }
}
