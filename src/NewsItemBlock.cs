/*
 * One row of the news list. The row keeps the NewsData it was built with, and CreateControls
 * copies that item's caption, short text, local date and unread state into bindable properties.
 * Click plays the click sound and raises NewsItemSelected with the row itself, so a listener gets
 * both the row and, through it, the item. Clean removes every subscriber before the base cleanup
 * runs.
 */
using EZData;

/// <summary>One news item in the list: its caption, date and short text, marked while unread.</summary>
public class NewsItemBlock : DynamicControl
{
	private readonly Property<string> _privateCaptionProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateDateProperty = new Property<string>();
	private readonly Property<bool> _privateEffectVisibleProperty = new Property<bool>();

	public NewsItemBlock(NewsData newsData)
		: base("News/NewsItemBlock")
	{
		// CreateControls reads this value, so it must not be null.
		NewsData = newsData;
	}

	public event ParameterHandler<NewsItemBlock> NewsItemSelected;

	public NewsData NewsData { get; private set; }

	public Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
	public string Caption { get { return CaptionProperty.GetValue(); } set { CaptionProperty.SetValue(value); } }

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	public Property<string> DateProperty { get { return _privateDateProperty; } }
	public string Date { get { return DateProperty.GetValue(); } set { DateProperty.SetValue(value); } }

	/// <summary>The unread mark.</summary>
	public Property<bool> EffectVisibleProperty { get { return _privateEffectVisibleProperty; } }
	public bool EffectVisible { get { return EffectVisibleProperty.GetValue(); } set { EffectVisibleProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = NewsData.Caption;
		Description = NewsData.ShortDescription;
		// The date is held as Unix time. It is turned into local time and then into a short date
		// in the current culture's format.
		Date = NewsData.Date.UnixTimeToLocal().ToShortDateString();
		// The mark is shown while the item is unread and hidden once Readed is true.
		EffectVisible = !NewsData.Readed;
	}

	public override void Clean()
	{
		// Setting the event to null drops all subscribers at once, so a cleaned row keeps no
		// handlers alive.
		NewsItemSelected = null;
		base.Clean();
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// With no subscriber, a click only plays the sound.
		if (NewsItemSelected != null)
		{
			NewsItemSelected(this);
		}
	}
}
