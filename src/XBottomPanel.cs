/*
 * Seven read-only string properties, each returning the Language.listId entry for one fixed key
 * cast to string; nothing is cached, so every read does a fresh lookup.
 */
using UnityEngine;


public class XBottomPanel
{ 
	public string Items { get { return (string)Language.listId["id1044"]; } }
	public string ForcesTraining { get { return (string)Language.listId["id1046"]; } }
	public string Mail { get { return (string)Language.listId["id1045"]; } }
	public string Alliance { get { return (string)Language.listId["id1047"]; } }
	public string Map { get { return (string)Language.listId["id1054"]; } }
	public string Menu { get { return (string)Language.listId["id1075"]; } }
	public string City { get { return (string)Language.listId["id1073"]; } }
}
