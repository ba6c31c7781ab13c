/// <summary>
/// Provides the labels for the looted-resources statistics screen. Each property re-reads its key
/// from Language.listId and casts it to string, with no caching.
/// </summary>
public class XStronghold_Statistics_Looted_Screen
{
	public string StolenResourcesFromOtherCities => (string)Language.listId["id2887"];

	/// <summary>
	/// The five resource names use keys id2877 to id2881: Stone id2877, Wood id2878, Food id2879,
	/// Metal id2880 and Silver id2881. The properties are declared in a different order from their
	/// keys.
	/// </summary>
	public string Food => (string)Language.listId["id2879"];

	public string ProducedInResourceLocations => (string)Language.listId["id2892"];

	public string SpentTimeOnProduction => (string)Language.listId["id2896"];

	public string TotalTimeSpentOnProductionInResourceLocations => (string)Language.listId["id2895"];

	public string Win_Name => (string)Language.listId["id2912"];

	public string SpentResources => (string)Language.listId["id2560"];

	public string Metal => (string)Language.listId["id2880"];

	public string StolenResourcesFromMyCity => (string)Language.listId["id2888"];

	public string ProducedInPlayersCity => (string)Language.listId["id2891"];

	public string Stone => (string)Language.listId["id2877"];

	public string ProducedResourceInResourceLocations => (string)Language.listId["id2886"];

	public string Produced => (string)Language.listId["id2889"];

	public string ProducedInCity => (string)Language.listId["id2885"];

	public string ProducedResources => (string)Language.listId["id2556"];

	public string Silver => (string)Language.listId["id2881"];

	public string Spent => (string)Language.listId["id2890"];

	public string Wood => (string)Language.listId["id2878"];

	public string StolenFromPlayersCity => (string)Language.listId["id2894"];

	public string StolenFromCitiesOfOtherPlayers => (string)Language.listId["id2893"];
}
