using UnityEngine;
using SimpleJson;

public class XItems
{
	/// <summary>
	/// Indexed by item id. The texts of every item stand in the language table as one list under
	/// its own key, since the list is as long as the dictionary's items.
	/// </summary>
	public JSONArray Name{ get{return Language.listId["Items.Name"].AsArray;}}
	public JSONArray Description_tech{ get{return Language.listId["Items.Description_tech"].AsArray;}}
}
