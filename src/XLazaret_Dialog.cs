/// <summary>
/// Supplies the lazaret dialog's display strings. Each property looks up its own key in
/// Language.listId on every read, so nothing is cached and a reloaded table shows through at once.
/// </summary>
public class XLazaret_Dialog
{
	/// <summary>
	/// Holds no state, so any instance returns the same text as any other.
	/// </summary>
	public XLazaret_Dialog()
	{
	}

	public string Amount => (string)Language.listId["id12314"];

	public string Tab_Info => (string)Language.listId["id2257"];

	public string RidText => (string)Language.listId["id8299"];

	public string JarlYouDontHaveWoundedWarriors => (string)Language.listId["id2268"];

	public string RidConfirmText => (string)Language.listId["id8300"];

	public string Tab_Recovery => (string)Language.listId["id2258"];

	public string Tab_Resurrection => (string)Language.listId["id8087"];

	public string TextForResurrectionTab => (string)Language.listId["id8088"];

	public string EmptyResurrectionTabText => (string)Language.listId["id8090"];

	public string WoundedAndCapacity => (string)Language.listId["id11336"];

	public string CostOfRecovery => (string)Language.listId["id2265"];

	public string RecoveringWarriors => (string)Language.listId["id2266"];

	public string UnitsSelected => (string)Language.listId["id11364"];

	public string GetRidCaption => (string)Language.listId["id8298"];
}
