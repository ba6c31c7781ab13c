/// <summary>
/// Two string properties, each a fresh Language.listId lookup by a fixed key.
/// </summary>
public class XInvateFriends
{
	public string JoinTheGame { get { return (string)Language.listId["id12524"]; } }
	public string PlayWithYourFriends { get { return (string)Language.listId["id12525"]; } }
}
