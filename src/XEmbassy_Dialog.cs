/*
 * Seventeen read-only string properties backed by fixed keys in Language.listId. Each getter
 * repeats the lookup and casts to string, so the values track the current contents of that table
 * and no state is kept.
 */
using UnityEngine;


public class XEmbassy_Dialog
{ 
	public string Warriors { get { return (string)Language.listId["id2388"]; } }
	public string Tab_Info { get { return (string)Language.listId["id2384"]; } }
	public string HeroIsMissing { get { return (string)Language.listId["id216"]; } }
	public string Tab_ReadyForOnslaught { get { return (string)Language.listId["id6247"]; } }
	public string TotalNumberOfForcesInReinforcements { get { return (string)Language.listId["id2389"]; } }
	public string Power { get { return (string)Language.listId["id2386"]; } }
	public string MembersOfReinforcement { get { return (string)Language.listId["id2394"]; } }
	public string TotalForcesReadyForOnslaught { get { return (string)Language.listId["id6248"]; } }
	/// <summary>
	/// City reads id2391, not the id1073 key used by XBottomPanel.City.
	/// </summary>
	public string City { get { return (string)Language.listId["id2391"]; } }
	/// <summary>
	/// The _Spaces variant uses key id11381, the next key after the one read by
	/// TownCannotHostSelectedNumberWarriors (id11380); they are two separate entries.
	/// </summary>
	public string TownCannotHostSelectedNumberWarriors_Spaces { get { return (string)Language.listId["id11381"]; } }
	public string ForcesInReinforcements { get { return (string)Language.listId["id2395"]; } }
	public string TownCannotHostSelectedNumberWarriors { get { return (string)Language.listId["id11380"]; } }
	public string NoReinforcements { get { return (string)Language.listId["id1795"]; } }
	public string Hero { get { return (string)Language.listId["id2392"]; } }
	public string Connected_Win_Name { get { return (string)Language.listId["id2390"]; } }
	public string Player { get { return (string)Language.listId["id2387"]; } }
	public string Tab_Reinforcements { get { return (string)Language.listId["id2385"]; } }
}
