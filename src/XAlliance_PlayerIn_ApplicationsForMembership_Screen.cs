/// <summary>
/// Returns four read-only texts, each looked up in Language.listId by its own fixed key on every
/// read.
/// </summary>
public class XAlliance_PlayerIn_ApplicationsForMembership_Screen
{
	public string Sent => Language.listId["id2147"];

	public string Power => Language.listId["id2145"];

	public string Coordinates => Language.listId["id2146"];

	public string Win_Name => Language.listId["id2142"];
	}
