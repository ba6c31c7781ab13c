/// <summary>
/// Provides the hero bonuses screen's labels as read-only string properties. Each reads its own key
/// from Language.listId and casts it to string on every access, and nothing is cached on the
/// instance.
/// </summary>
public class XPalaceWarrior_HeroBonuses_Screen
{
	public string AttackOfForces => (string)Language.listId["id2624"];

	public string SpeedOfMarch => (string)Language.listId["id2629"];

	public string Win_Name => (string)Language.listId["id2634"];

	public string WeakeningDefenceOfMonster => (string)Language.listId["id2632"];

	public string SpeedOfConstruction => (string)Language.listId["id2626"];

	/// <summary>
	/// Military and Economic here read id2914 and id2913, which differ from the same-named
	/// properties in XStronghold_Dialog (id2684 and id12346), so the two screens can show different
	/// wording.
	/// </summary>
	public string Military => (string)Language.listId["id2914"];

	public string PowerOfForces => (string)Language.listId["id2621"];

	public string CapacityOfForces => (string)Language.listId["id2625"];

	public string SpeedOfCuring => (string)Language.listId["id2633"];

	public string SpeedOfTraining => (string)Language.listId["id2628"];

	public string PowerOfHero => (string)Language.listId["id2620"];

	public string Economic => (string)Language.listId["id2913"];

	public string MightOfHero => (string)Language.listId["id2630"];

	public string DefenceOfInfantry => (string)Language.listId["id2623"];

	public string AttackOfCavalry => (string)Language.listId["id2622"];

	public string SpeedOfResearches => (string)Language.listId["id2627"];

	public string CritOfHero => (string)Language.listId["id2631"];
}
