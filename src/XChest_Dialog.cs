/// <summary>
/// Each property reads the active language table on every access, so a language switch shows up on
/// the next read.
/// </summary>
public class XChest_Dialog
{
	public string ChestCanBeOpenedIn { get { return (string)Language.listId["id1815"]; } } // Chest can be opened in
    public string YouFoundHiddenGift { get { return (string)Language.listId["id1164"]; } } // "You found a hidden gift"
	public string Congratulations  { get { return (string)Language.listId["id1163"]; } } // congratulations

	public string Reward { get { return (string)Language.listId["id1816"]; } } // Reward
	public string Win_Name { get { return (string)Language.listId["id1814"]; } } // Chest
}
