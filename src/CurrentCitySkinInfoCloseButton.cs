/*
 * A captioned button that plays the close sound and steps back one panel.
 */
using EZData;

/// <summary>The button that closes the town look's info.</summary>
public class CurrentCitySkinInfoCloseButton : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public CurrentCitySkinInfoCloseButton()
		: base("Boosts/CurrentCitySkinInfoCloseButton")
	{
		// The caption is taken from the language tables at construction.
		Text = Language.Common.Close;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}
}
