/// <summary>
/// Returns the window title, read from Language.listId on every access.
/// </summary>
public class XAlliance_PlayerIn_SentInvitations_Screen
{
	public XAlliance_PlayerIn_SentInvitations_Screen()
	{
	}

	public string Win_Name => (string)Language.listId["id2149"];
}
