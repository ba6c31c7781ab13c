/*
 * Five read-only string properties, each returning the Language.listId entry for one fixed key,
 * cast to string and looked up again on each read.
 */
using UnityEngine;


public class XGettingLevel_Dialog
{ 
	public string LevelN { get { return (string)Language.listId["id1686"]; } }
	public string NewLevel { get { return (string)Language.listId["id2858"]; } }
	public string PointsOfSkills { get { return (string)Language.listId["id2859"]; } }
	public string YourHeroGot { get { return (string)Language.listId["id2857"]; } }
	public string Reward { get { return (string)Language.listId["id1687"]; } }
}
