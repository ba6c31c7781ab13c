/*
 * A characteristics group whose caption and lines arrive as strings and whose background height is
 * worked out from the line count.
 */
using EZData;

/// <summary>
/// A group of the hero's characteristics: its caption and one line a bonus, over a background
/// whose height the content sets.
/// </summary>
public class HeroCharacteristicsCategoryItem : DynamicControl
{
	private readonly Property<string> _privateCaptionProperty = new Property<string>();
	private readonly Property<string> _privateLinesProperty = new Property<string>();
	private readonly Property<int> _privateBackgroundHeightProperty = new Property<int>();

	/// <summary>
	/// Lines is one string holding every line; lineCount must match the number of lines in it for
	/// the background to fit.
	/// </summary>
	public HeroCharacteristicsCategoryItem(string caption, string lines, int lineCount)
		: base("Hero/HeroCharacteristicsCategoryItem")
	{
		Caption = caption;
		Lines = lines;
		// The height is LineHeight times the count: four lines give 4 * 30 = 120, and zero lines
		// give a height of 0.
		BackgroundHeight = LineHeight * lineCount;
	}

	/// <summary>
	/// Height of one line of text, used to size the background.
	/// </summary>
	public const int LineHeight = 30;

	public Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
	public string Caption { get { return CaptionProperty.GetValue(); } set { CaptionProperty.SetValue(value); } }

	public Property<string> LinesProperty { get { return _privateLinesProperty; } }
	public string Lines { get { return LinesProperty.GetValue(); } set { LinesProperty.SetValue(value); } }

	public Property<int> BackgroundHeightProperty { get { return _privateBackgroundHeightProperty; } }
	public int BackgroundHeight { get { return BackgroundHeightProperty.GetValue(); } set { BackgroundHeightProperty.SetValue(value); } }
}
