/// <summary>
/// Caption bar for dialogs that binds title text, title colour and close-button visibility for its
/// template. It reports a fixed height of 79 with the width given at construction. Every title
/// passes through one shared DialogCaptionControlFormatter, resolved through IoCSetup when the
/// first caption is built. CloseClick raises CloseClicked when it has subscribers, and otherwise
/// plays a close sound and goes back one panel. Clean drops all subscribers.
/// </summary>
public class DialogCaptionControl : DialogControl
{
	/// <summary>
	/// A null or empty prefab selects "DialogCaption2"; null or empty text leaves Text unset, so
	/// the formatter is not called.
	/// </summary>
	public DialogCaptionControl(string text = null, string prefab = null, int preferableWidth = 0) : base((!string.IsNullOrEmpty(prefab)) ? prefab : "DialogCaption2")
	{
		if (DialogCaptionControl._formatter == null)
		{
			DialogCaptionControl._formatter = IoCSetup.Resolve<DialogCaptionControlFormatter>(new object[0]);
		}
		this._preferableWidth = preferableWidth;
		if (!string.IsNullOrEmpty(text))
		{
			this.Text = text;
		}
		this.CloseButtonVisible = true;
	}

	/// <summary>A caption whose title takes the given colour (the template binds TitleColor).</summary>
	public DialogCaptionControl(string text, string prefab, DialogTitulColor color) : this(text, prefab, 0)
	{
		this.TitleColor = (int)color;
	}

	public event EmptyHandler CloseClicked;

	private readonly EZData.Property<int> _privateTitleColorProperty = new EZData.Property<int>();

	public EZData.Property<int> TitleColorProperty
	{
		get
		{
			return this._privateTitleColorProperty;
		}
	}

	public int TitleColor
	{
		get
		{
			return this.TitleColorProperty.GetValue();
		}
		set
		{
			this.TitleColorProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			// Every assignment goes through the shared formatter, so _formatter must be set; the
			// constructor sets it before its own Text assignment.
			this.TextProperty.SetValue(DialogCaptionControl._formatter.FormatText(value));
		}
	}

	public EZData.Property<bool> CloseButtonVisibleProperty
	{
		get
		{
			return this._privateCloseButtonVisibleProperty;
		}
	}

	public bool CloseButtonVisible
	{
		get
		{
			return this.CloseButtonVisibleProperty.GetValue();
		}
		set
		{
			this.CloseButtonVisibleProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// Height is always 79; width is whatever was passed to the constructor, 0 by default.
			// ExtendArmorInventoryDialog adds the same 79 to its block's height.
			return new Point(this._preferableWidth, 79, 0);
		}
	}

	public void CloseClick()
	{
		if (this.CloseClicked != null)
		{
			this.CloseClicked();
		}
		else
		{
			SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
			PanelManager.Back();
		}
	}

	public override void Clean()
	{
		base.Clean();
		// Removes every subscriber, so handlers of a cleaned dialog can no longer be reached
		// through this control.
		this.CloseClicked = null;
	}

	private static DialogCaptionControlFormatter _formatter;

	private int _preferableWidth;

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateCloseButtonVisibleProperty = new EZData.Property<bool>();
}
