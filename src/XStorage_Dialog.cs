/// <summary>
/// Gives the storage dialog its labels; every getter performs a keyed lookup in Language.listId at
/// access time rather than storing text.
/// </summary>
public class XStorage_Dialog
{
	/// <summary>
	/// The empty constructor sets nothing; all values come from the shared language table.
	/// </summary>
	public XStorage_Dialog()
	{
	}

	public string Tab_Info => (string)Language.listId["id1165"];

	public string ForcesInStorage => (string)Language.listId["id1168"];

	public string NotEnoughPlace => (string)Language.listId["id1180"];

	public string Storage => (string)Language.listId["id1178"];

	public string ReturnAll => (string)Language.listId["id1175"];

	public string HideInStorage => (string)Language.listId["id1177"];

	public string ForcesInTheCity => (string)Language.listId["id1167"];

	public string ChooseUnitTypeAndAmountToTransferOrJustDragIt => (string)Language.listId["id1176"];

	public string StorageCapacity => (string)Language.listId["id1169"];

	public string Tab_Storage => (string)Language.listId["id1166"];
}
