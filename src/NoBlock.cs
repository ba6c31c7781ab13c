/*
 * Text-only placeholder block whose bindable Text is set from the constructor message, such as the
 * empty-list notice.
 */
using EZData;

public class NoBlock : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}
		set
		{
			TextProperty.SetValue(value);
		}
	}

	public NoBlock(string msg)
		: base("Common/TextMessageBlock")
	{
		Text = msg;
	}
}
