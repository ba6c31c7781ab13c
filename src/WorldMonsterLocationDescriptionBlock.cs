/*
 * CreateControls fills the block once from Data.WorldLocation, writing name, description, level
 * and life texts into four EZData string properties. Name and description are picked for the
 * current language. When there is no location data, all four are left unset.
 */
using EZData;

/// <summary>The invader of a world location (Data.WorldLocation): its name, level and life.</summary>
public class WorldMonsterLocationDescriptionBlock : DynamicControl
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateLevelProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateLifeProperty = new Property<string>();

	public WorldMonsterLocationDescriptionBlock()
		: base("World/Monsters/WorldMonsterLocationDescriptionBlock")
	{
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> LevelProperty { get { return _privateLevelProperty; } }
	public string Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	public Property<string> LifeProperty { get { return _privateLifeProperty; } }
	public string Life { get { return LifeProperty.GetValue(); } set { LifeProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// Either the world location or its Data may be null, and both cases lead to the early
		// return.
		var location = Data.WorldLocation != null ? Data.WorldLocation.Data : null;
		if (location == null)
		{
			return;
		}
		// With no current language set, the lookups use the "en" key.
		var lang = LanguageInitializer.currentLang ?? "en";
		string text;
		// Uses the localized name for lang when one exists, otherwise the location's plain Name,
		// including when the dictionary itself is null.
		Name = location.MonsterLocationNames != null && location.MonsterLocationNames.TryGetValue(lang, out text) ? text : location.Name;
		// Unlike the name, a missing localized description has no fallback text and becomes an
		// empty string.
		Description = location.MonsterLocationDescription != null && location.MonsterLocationDescription.TryGetValue(lang, out text) ? text : string.Empty;
		Level = Language.InvadersReport_Dialog.Level + " " + location.Level;
		Life = Language.InvadersReport_Dialog.Life + " " + Helper.FormatNumberWithSeparator(location.MonsterHealth, ",", false);
	}
}
