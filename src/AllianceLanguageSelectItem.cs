/// <summary>
/// Language tile bound to its prefab. The constructor stores the raw language string for the
/// Language property and the click event, and fills the icon and display name from
/// LanguageInitializer lookups on that string. IsActive, LanguageName and SpriteIcon wrap EZData
/// properties read by the prefab. ClickTile flips IsActive and then invokes OnClickEvent with the
/// raw string. The field is called without a null check, so a handler must be attached first, as
/// AllianceLanguageSelectContent does for every tile it creates, and that handler may reset
/// IsActive again.
/// </summary>
public class AllianceLanguageSelectItem : DynamicControl
{
	public delegate void OnClick(string languageName);

	private readonly string _languageName;

	private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateLanguageNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateSpriteIconProperty = new EZData.Property<string>();

	public OnClick OnClickEvent;

	public AllianceLanguageSelectItem(string languageName, bool isActive = false)
		: base("AlliancePanel/AllianceLanguageSelectItem")
	{
		IsActive = isActive;
		SpriteIcon = LanguageInitializer.getLanguageIcons(languageName);
		_languageName = languageName;
		LanguageName = LanguageInitializer.getLanguageName(languageName);
	}

	public EZData.Property<bool> IsActiveProperty
	{
		get
		{
			return _privateIsActiveProperty;
		}
	}

	public bool IsActive
	{
		get
		{
			return IsActiveProperty.GetValue();
		}
		set
		{
			IsActiveProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LanguageNameProperty
	{
		get
		{
			return _privateLanguageNameProperty;
		}
	}

	public string LanguageName
	{
		get
		{
			return LanguageNameProperty.GetValue();
		}
		set
		{
			LanguageNameProperty.SetValue(value);
		}
	}

	public EZData.Property<string> SpriteIconProperty
	{
		get
		{
			return _privateSpriteIconProperty;
		}
	}

	public string SpriteIcon
	{
		get
		{
			return SpriteIconProperty.GetValue();
		}
		set
		{
			SpriteIconProperty.SetValue(value);
		}
	}

	public void ClickTile()
	{
		IsActive = !IsActive;
		OnClickEvent(_languageName);
	}

	public string Language
	{
		get
		{
			return _languageName;
		}
	}
}
