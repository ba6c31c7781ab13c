using EZData;

/// <summary>The hero is away on a march, so the invader cannot be attacked now.</summary>
public class WorldMonsterLocationHeroIsBusyBlock : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public WorldMonsterLocationHeroIsBusyBlock()
		: base("World/Monsters/WorldMonsterLocationHeroIsBusyBlock")
	{
		Text = Language.InvadersReport_Dialog.HeroInMarch;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
}
