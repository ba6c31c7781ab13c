/// <summary>
/// Provides eleven read-only texts, each fetched from Language.listId by a fixed key on every read.
/// </summary>
public class XPalaceWarrior_AnySkill_Screen
{
	public string Level3Of10 => Language.listId["id2640"];

	/// <summary>
	/// Uses id2641, not the id2638 that XPalaceWarrior_HeroSkills_Screen.PointsOfSkills reads, so
	/// the two can differ.
	/// </summary>
	public string PointsOfSkills => Language.listId["id2641"];

	public string MaximumLevel => Language.listId["id12506"];

	public string SkillIsImprovedUpToHighestLevel => Language.listId["id2642"];

	public string CurrentLevel => Language.listId["id2643"];

	public string Level => Language.listId["id6290"];

	public string HeroSkillNOfLevelN => Language.listId["id1798"];

	public string NotEnoughSkillPoints => Language.listId["id2787"];

	public string RequirementsForUpgradingSkillUpToLevelN => Language.listId["id1797"];

	public string ImprovementOfSkillUpToLevel => Language.listId["id2786"];

	public string NextLevel => Language.listId["id2644"];
	}
