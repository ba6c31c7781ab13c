/*
 * Provides the forces-in-locations screen's six labels, each read fresh from Language.listId under
 * one fixed key on every access.
 */
using UnityEngine;

public class XCommandCenter_ForcesInLocations_Screen
{
	public string Forces{ get{return Language.listId["id2755"];}}
	public string HeroIsMissing{ get{return Language.listId["id2756"];}}
	public string Available{ get{return Language.listId["id2753"];}}
	public string CollectionOfResources{ get{return Language.listId["id2751"];}}
	public string SentReinforcement{ get{return Language.listId["id2752"];}}
	public string Hero{ get{return Language.listId["id2754"];}}
}
