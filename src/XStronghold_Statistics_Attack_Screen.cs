/// <summary>
/// Supplies the captions for stronghold attack statistics, split between attacks on cities and
/// attacks on resource locations. Each caption is fetched from Language.listId by key on every
/// access.
/// </summary>
public class XStronghold_Statistics_Attack_Screen
{
	public XStronghold_Statistics_Attack_Screen()
	{
	}

	public string UnsuccessfulAttacksOnResourceLocations => (string)Language.listId["id2563"];

	public string TotalAttacksMade => (string)Language.listId["id2553"];

	public string TotalAttacksOnCitiesMade => (string)Language.listId["id2557"];

	public string TotalAttacksMadeOnResourseLocations => (string)Language.listId["id2561"];

	public string UnsuccessfulAttacksOnCities => (string)Language.listId["id2559"];

	public string SuccessfulAttacksOnResourceLocations => (string)Language.listId["id2562"];

	public string SuccessfulAttacksOnCities => (string)Language.listId["id2558"];

	/// <summary>
	/// Returns only the caption text; no ratio is computed in this getter.
	/// </summary>
	public string RatioWinsDefeatsOfAttacksOnResourseLocations => (string)Language.listId["id2564"];

	public string RatioOfSuccessfulUnsuccessfulAttacksOnCities => (string)Language.listId["id2555"];
}
