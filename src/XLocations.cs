using UnityEngine;
using SimpleJson;

public class XLocations
{
	/// <summary>
	/// Indexed by location type. Each list stands in the language table under its own key.
	/// </summary>
	public JSONArray Name{ get{return Language.listId["Locations.Name"].AsArray;}}
	public JSONArray Description{ get{return Language.listId["Locations.Description"].AsArray;}}
}
