/// <summary>
/// XKingdom_Dialog window class.
/// </summary>
public class XKingdom_Dialog
{
    /// <summary>
    /// As in the other window classes, each property fetches its label from Language.listId by its
    /// fixed key on every read, and nothing is stored on the instance.
    /// </summary>
    public string Konung { get { return((string)Language.listId["id4986"]); } }
    public string NumberOfPlayers { get { return((string)Language.listId["id4987"]); } }
    public string Connected_Win_Name_DataOfKingdom { get { return((string)Language.listId["id6069"]); } }
    public string ClanOfKonung { get { return((string)Language.listId["id6073"]); } }
    public string DateOfFoundation { get { return((string)Language.listId["id6072"]); } }
    public string NumberOfKingdom { get { return((string)Language.listId["id4985"]); } }
    public string EnterKingdomNumber { get { return((string)Language.listId["id1810"]); } }
    public string Connected_Win_Name_KingdomSearch { get { return((string)Language.listId["id4982"]); } }
    /// <summary>
    /// Any range given in this text comes from the table entry alone; nothing in this class checks
    /// a kingdom number against it.
    /// </summary>
    public string EnterNumberOfKingdomFrom1UpTo175 { get { return((string)Language.listId["id4988"]); } }
    public string Connected_Win_Name_NameOfKingdom { get { return((string)Language.listId["id4983"]); } }
    public string KingdomsBtn { get { return((string)Language.listId["id11993"]); } }
    public string YouAreLocatedInThisKingdom { get { return((string)Language.listId["id4984"]); } }
    public string NumberOfCities { get { return((string)Language.listId["id6070"]); } }
    public string JarlsWhoAreMembersOfAClanCannotMoveTheirTownsToAnotherKingdom { get { return((string)Language.listId["id6080"]); } }
    /// <summary>
    /// Keys here are spread across several numeric ranges, and property order does not follow key
    /// order, so match each label by its key string when editing.
    /// </summary>
    public string YouEnteredWrongKingdomNumber { get { return((string)Language.listId["id1809"]); } }
    public string Kingdomm { get { return((string)Language.listId["id6071"]); } }
    public string AreYouSureYouWantToLeaveClanAndMoveYourTown { get { return((string)Language.listId["id6805"]); } }
    public string Jarls { get { return((string)Language.listId["id6074"]); } }
    /// <summary>
    /// Win_Name reads id4989 here, while other classes use the same property name with their own
    /// keys.
    /// </summary>
    public string Win_Name { get { return((string)Language.listId["id4989"]); } }
}
