/// <summary>
/// Sixteen read-only string properties, each a per-read lookup of one fixed Language.listId key
/// cast to string, with no stored state.
/// </summary>
public class XSpeedUpProcess_Dialog
{
	/// <summary>
	/// The ImprovedUpToLevel properties for building, research and hero skill read the consecutive
	/// keys id2678, id2679 and id2680.
	/// </summary>
	public string BuildingIsImprovedUpToLevel { get { return (string)Language.listId["id2678"]; } }
	public string ConstructionOfBuildingInProgress { get { return (string)Language.listId["id2674"]; } }
	public string RecoveringWarriorInProgress { get { return (string)Language.listId["id2676"]; } }
	/// <summary>
	/// PlayerHas reads id2219 here and id1197 in XBuildingInfo, so the two classes' same-named
	/// properties return different entries.
	/// </summary>
	public string PlayerHas { get { return (string)Language.listId["id2219"]; } }
	public string CompletingTaskInProgress { get { return (string)Language.listId["id2918"]; } }
	public string BoostFinishProcess { get { return (string)Language.listId["id12349"]; } }
	public string ResearchesInProgress { get { return (string)Language.listId["id11506"]; } }
	public string CreatingItemInProgress { get { return (string)Language.listId["id2677"]; } }
	public string TrainingWarriorInProgress { get { return (string)Language.listId["id2675"]; } }
	public string YourTroopCapturedLocation { get { return (string)Language.listId["id2860"]; } }
	/// <summary>
	/// ProgressOfPerformance likewise reads id2220 here but id2342 in XBuildingInfo.
	/// </summary>
	public string ProgressOfPerformance { get { return (string)Language.listId["id2220"]; } }
	public string StrongholdConstructionProgress { get { return (string)Language.listId["id13265"]; } }
	public string CollectingResourcesInProgress { get { return (string)Language.listId["id2861"]; } }
	public string ResearchIsImprovedUpToLevel { get { return (string)Language.listId["id2679"]; } }
	public string HeroSkillIsImprovedUpToLevel { get { return (string)Language.listId["id2680"]; } }
	public string Win_Name { get { return (string)Language.listId["id2218"]; } }
}
