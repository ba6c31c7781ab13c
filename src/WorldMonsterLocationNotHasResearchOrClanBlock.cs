using EZData;

/// <summary>Why the invader cannot be attacked: the knowledge it needs is missing, or the player has no clan.</summary>
public class WorldMonsterLocationNotHasResearchOrClanBlock : DynamicControl
{
	public enum BlockType
	{
		Research,
		Clan
	}

	private readonly Property<string> _privateTextProperty = new Property<string>();

	public WorldMonsterLocationNotHasResearchOrClanBlock(BlockType type)
		: base("World/Monsters/WorldMonsterLocationNotHasResearchOrClanBlock")
	{
		Text = type == BlockType.Research ? Language.InvadersReport_Dialog.ForAttackNeedKnowledge : Language.InvadersReport_Dialog.ForAttackInvadersPlayerMustJoinClan;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
}
