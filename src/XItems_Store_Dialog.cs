/// <summary>
/// Holds fourteen read-only texts and no state. Every getter indexes Language.listId with a fixed
/// key each time it is read, so nothing is cached and a replaced list shows up at the next read.
/// </summary>
public class XItems_Store_Dialog
{
	public string Tab_MyItems => Language.listId["id865"];

	public string YouCantUseFromStore => Language.listId["id921"];

	public string PlayerHas => Language.listId["id945"];

	public string Connected_Win_Name_SecondConstructor => Language.listId["id1845"];

	/// <summary>
	/// Reads a different key from PlayerHas, so the two properties can return different texts.
	/// </summary>
	public string PlayerHas2 => Language.listId["id6390"];

	public string Tab_Treasure => Language.listId["id870"];

	public string YouDontHaveItemsOfThisCategory => Language.listId["id659"];

	public string WindowName => Language.listId["id863"];

	public string Tab_Military => Language.listId["id869"];

	public string Tab_Resource => Language.listId["id867"];

	public string Tab_Boost => Language.listId["id868"];

	public string Tab_Bonus => Language.listId["id866"];

	public string Tab_ItemsStore => Language.listId["id864"];

	public string Connected_Win_Name_Prophet => Language.listId["id1846"];
	}
