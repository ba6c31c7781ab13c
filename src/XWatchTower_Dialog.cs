/*
 * Holds the watch tower dialog's texts. String properties are resolved from Language.listId on
 * each read, and two lists for the upgrade-bonus table are built lazily. UpgradeBonus_LevelList
 * and UpgradeBonus_BonusList are each filled separately on their first read with 17 entries,
 * stored in private fields and returned as the same arrays afterwards. Both lists therefore share
 * the index range 0 to 16.
 */
using SimpleJson;

public class XWatchTower_Dialog
{
	public string TroopsYeldingResources => (string)Language.listId["id8103"];

	public string Tab_Info => (string)Language.listId["id1050"];

	public string From4To6Levels => (string)Language.listId["id2789"];

	public string LocationNotCaptured => (string)Language.listId["id1056"];

	public string RadiusSearch => (string)Language.listId["id1057"];

	public string LeftTime => (string)Language.listId["id13189"];

	public string Distance => (string)Language.listId["id1059"];

	public string AllLevel => (string)Language.listId["id8102"];

	public string Found => (string)Language.listId["id1058"];

	/// <summary>
	/// Null until UpgradeBonus_LevelList is first read; afterwards it holds the filled array for
	/// the life of the instance.
	/// </summary>
	private JSONArray _UpgradeBonus_LevelList;

	public string UpgradeBonus_Level => (string)Language.listId["id7565"];

	public string League => (string)Language.listId["id1960"];

	public string SelectCityLevel => (string)Language.listId["id1061"];

	public string UpgradeBonus_WinName => (string)Language.listId["id7564"];

	public string MarchTroops => (string)Language.listId["id8104"];

	public string Tab_Navigator => (string)Language.listId["id1051"];

	public string BuildingType => (string)Language.listId["id1052"];

	public string Coordinates => (string)Language.listId["id13190"];

	public string MoreBtn => (string)Language.listId["id7562"];

	public string BuildingLevel => (string)Language.listId["id1053"];

	public string City => (string)Language.listId["id2788"];

	public string SelectLocationLevel => (string)Language.listId["id1062"];

	public string SelectTypeOfLocation => (string)Language.listId["id1060"];

	/// <summary>
	/// Cache for UpgradeBonus_BonusList, kept apart from the level list so that reading one never
	/// fills the other.
	/// </summary>
	private JSONArray _UpgradeBonus_BonusList;

	public string UpgradeBonus_Bonus => (string)Language.listId["id7566"];

	public string MoreBtn_Text => (string)Language.listId["id7563"];

	public string CapturedByPlayer => (string)Language.listId["id1055"];

	public string Level => (string)Language.listId["id2802"];

	public JSONArray UpgradeBonus_LevelList
	{
		get
		{
			// The early return keeps the array to a single build. Without it, every read would
			// create and refill a new array, and references callers already hold would stop
			// matching the cached one.
			if (this._UpgradeBonus_LevelList != null) return this._UpgradeBonus_LevelList;
			this._UpgradeBonus_LevelList = new JSONArray();
			// The order of the adds sets the index: the twelve keys id7567–id7578 fill indices 0
			// to 11, then id11923–id11927 fill 12 to 16, so index 12 is id11923.
			this._UpgradeBonus_LevelList.Add(Language.listId["id7567"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7568"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7569"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7570"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7571"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7572"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7573"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7574"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7575"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7576"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7577"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id7578"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id11923"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id11924"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id11925"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id11926"]);
			this._UpgradeBonus_LevelList.Add(Language.listId["id11927"]);
			return this._UpgradeBonus_LevelList;
		}
	}

	/// <summary>
	/// Mirrors the level list with 17 entries in the same shape: id7579–id7590 at indices 0 to 11
	/// and id11928–id11932 at 12 to 16, so index 12 here is id11928.
	/// </summary>
	public JSONArray UpgradeBonus_BonusList
	{
		get
		{
			if (this._UpgradeBonus_BonusList != null) return this._UpgradeBonus_BonusList;
			this._UpgradeBonus_BonusList = new JSONArray();
			this._UpgradeBonus_BonusList.Add(Language.listId["id7579"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7580"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7581"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7582"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7583"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7584"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7585"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7586"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7587"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7588"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7589"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id7590"]);
			// Adding an entry to only one of the two lists would give them different lengths, so
			// an index valid in one could run past the end of the other.
			this._UpgradeBonus_BonusList.Add(Language.listId["id11928"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id11929"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id11930"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id11931"]);
			this._UpgradeBonus_BonusList.Add(Language.listId["id11932"]);
			// Returns the cached array itself, so any change a caller makes to it persists for
			// every later read on this instance.
			return this._UpgradeBonus_BonusList;
		}
	}
}
