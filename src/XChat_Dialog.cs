/*
 * Fifteen read-only string properties, each doing a fresh Language.listId lookup under its own
 * fixed key and casting the result to string; the class keeps no state.
 */
using UnityEngine;


public class XChat_Dialog
{ 
	public string SendGift { get { return (string)Language.listId["id2503"]; } }
	public string CopyName { get { return (string)Language.listId["id2498"]; } }
	public string Tab_EnemyKingdom { get { return (string)Language.listId["id11545"]; } }
	public string ToBlackList { get { return (string)Language.listId["id2500"]; } }
	public string SendMessage { get { return (string)Language.listId["id2499"]; } }
	public string Tab_Chief { get { return (string)Language.listId["id11446"]; } }
	public string Tab_All { get { return (string)Language.listId["id1077"]; } }
	public string ThisChatIsForAllianceMembersCreateOneOrJoinTheExisting { get { return (string)Language.listId["id1078"]; } }
	public string Tab_Alliance { get { return (string)Language.listId["id1076"]; } }
	/// <summary>
	/// Alliance reads id2497, while Tab_Alliance reads id1076 and XBottomPanel.Alliance reads
	/// id1047; each property keeps its own key.
	/// </summary>
	public string Alliance { get { return (string)Language.listId["id2497"]; } }
	public string Tab_MyKingdom { get { return (string)Language.listId["id11544"]; } }
	public string SendReinforcement { get { return (string)Language.listId["id2504"]; } }
	/// <summary>
	/// Connected_Win_Name (id2496) and Win_Name (id1048) come from separate keys.
	/// </summary>
	public string Connected_Win_Name { get { return (string)Language.listId["id2496"]; } }
	public string SendResources { get { return (string)Language.listId["id2502"]; } }
	public string Win_Name { get { return (string)Language.listId["id1048"]; } }
}
