/// <summary>
/// Maps each of its thirty-three read-only properties to one fixed key in Language.listId and
/// returns that entry cast to string. No field holds state, so each read repeats the lookup and the
/// result follows whatever Language.listId holds at that moment. Callers depend on the exact key
/// behind a property, not on its name, so editing a key string changes the entry every user of that
/// property sees.
/// </summary>
public class XBuildingInfo
{ 
	public string LevelOfBuilding { get { return (string)Language.listId["id862"]; } }
	/// <summary>
	/// ProgressOfPerformance reads id2342 here, a different key from the same-named property in
	/// XSpeedUpProcess_Dialog, which reads id2220.
	/// </summary>
	public string ProgressOfPerformance { get { return (string)Language.listId["id2342"]; } }
	public string YouSureToCancelBuildingsRemoval { get { return (string)Language.listId["id1072"]; } }
	/// <summary>
	/// PlayerHas here reads id1197, while XSpeedUpProcess_Dialog has a property of the same name
	/// bound to id2219, so the two are not interchangeable.
	/// </summary>
	public string PlayerHas { get { return (string)Language.listId["id1197"]; } }
	public string RequirementImprove { get { return (string)Language.listId["id855"]; } }
	public string YouCantRemoveLastBarrack { get { return (string)Language.listId["id962"]; } }
	public string ImproveForResources { get { return (string)Language.listId["id949"]; } }
	public string CostOfConstraction { get { return (string)Language.listId["id947"]; } }
	public string ReachedMaxLevelOfBuilding { get { return (string)Language.listId["id2862"]; } }
	public string RewardImprove { get { return (string)Language.listId["id858"]; } }
	public string CostOfImprove { get { return (string)Language.listId["id950"]; } }
	public string YouHave { get { return (string)Language.listId["id6804"]; } }
	public string YouSureToCancelBuildingsImprovement { get { return (string)Language.listId["id1071"]; } }
	public string BuildingsAvailableForConstruction { get { return (string)Language.listId["id13184"]; } }
	public string BuildingsConstructionInProgress { get { return (string)Language.listId["id1068"]; } }
	public string BuildForGold { get { return (string)Language.listId["id1082"]; } }
	public string RewardBuild { get { return (string)Language.listId["id857"]; } }
	public string Disassemble { get { return (string)Language.listId["id1196"]; } }
	public string BuildingRemoval { get { return (string)Language.listId["id1194"]; } }
	public string BuildingsRemovalInProgress { get { return (string)Language.listId["id1070"]; } }
	public string LevelNeedForUp { get { return (string)Language.listId["id11589"]; } }
	public string Building { get { return (string)Language.listId["id861"]; } }
	public string BuildForResources { get { return (string)Language.listId["id948"]; } }
	public string UseTorchToDestroyBuildingImmediately { get { return (string)Language.listId["id1198"]; } }
	/// <summary>
	/// LevelBulding (id11368), BuildingLevel (id859) and LevelOfBuilding (id862) are three separate
	/// keys, so which entry a screen shows depends on which of these properties it reads.
	/// </summary>
	public string LevelBulding { get { return (string)Language.listId["id11368"]; } }
	public string DisassembleBuildingForFreeTwiceFasterThanItWasBuilt { get { return (string)Language.listId["id1199"]; } }
	public string ImproveForGold { get { return (string)Language.listId["id1083"]; } }
	public string BuildingLevel { get { return (string)Language.listId["id859"]; } }
	public string Destroy { get { return (string)Language.listId["id1195"]; } }
	public string BuildingsImprovementInProgress { get { return (string)Language.listId["id1069"]; } }
	public string BuildingNIsntConstructedYet { get { return (string)Language.listId["id3155"]; } }
	public string YouCanRemoveBuilding { get { return (string)Language.listId["id860"]; } }
	public string ResearchLevel { get { return (string)Language.listId["id946"]; } }
}
