using EZData;

/// <summary>
/// The notice of an achievement the player unlocked: its title and the steps it took.
/// Subclasses word the title.
/// </summary>
public class AchievementUnlockedContent : DynamicControl
{
	protected readonly string _achievement;
	protected readonly int _steps;

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	public AchievementUnlockedContent(string achievement, int steps)
		: base("GooglePlay/AchievementUnlockedContent")
	{
		_achievement = achievement;
		_steps = steps;
	}

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Title = FormatTitle();
	}

	protected virtual string FormatTitle()
	{
		return string.Format(Language.GooglePlay_Dialog.PlayerGotAchievment, _achievement);
	}
}
