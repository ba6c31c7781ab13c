/// <summary>
/// Returns the texts of the VIP new-level screen, each looked up in Language.listId by a fixed key
/// and cast to string whenever it is read.
/// </summary>
public class XVip_GettingNewLevel_Screen
{
	public string NewLevel => (string)Language.listId["id12826"];

	public string ReceiptLevel => (string)Language.listId["id12347"];

	public string NewVipLevel => (string)Language.listId["id2939"];

	public string YouReached => (string)Language.listId["id2940"];

	public string YouGetVipStatusOfNLevelAndCanUseCorrespondingBonusesDuring24hours => (string)Language.listId["id2942"];

	public string Level => (string)Language.listId["id2941"];
}
