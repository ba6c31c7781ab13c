using UnityEngine;
using SimpleJson;

public class XLocations
{
	/// <summary>
	/// Indexed by location type. Each list stands in the language table under its own key.
	/// </summary>
	public JSONNode Name{ get{return Language.listId["Locations.Name"];}}
	public JSONNode Description{ get{return Language.listId["Locations.Description"];}}
}
