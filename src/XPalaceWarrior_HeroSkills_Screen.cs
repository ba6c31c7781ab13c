/// <summary>
/// Provides eight read-only texts and keeps no state; each is fetched from Language.listId by a
/// fixed key on every read.
/// </summary>
public class XPalaceWarrior_HeroSkills_Screen
{
	public string YouCanInstantlyRestoreHeroEnergy => Language.listId["id12505"];

	public string PointsOfSkills => Language.listId["id2638"];

	public string Tab_AdditionalSkills => Language.listId["id2637"];

	public string Tab_Skills => Language.listId["id2636"];

	public string Win_Name => Language.listId["id2635"];

	public string TabInvadersSkills => Language.listId["id7926"];

	/// <summary>
	/// Reads id2639, while XPalaceWarrior_AnySkill_Screen.Level reads id6290.
	/// </summary>
	public string Level => Language.listId["id2639"];

	public string TabMainSkills => Language.listId["id7925"];
	}
