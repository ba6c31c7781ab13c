/*
 * Provides the bookmark dialog's localized strings. Each property reads one fixed key from
 * Language.listId on every access and keeps no state. The strings cover the bookmark list, the
 * add, edit and delete flows, coordinate entry and the option to raise the bookmark limit. Each
 * property maps to exactly one key, so changing a key here changes only that one label.
 */
using UnityEngine;

public class XBookmarks_Dialog
{
	public string EditBookmark{ get{return Language.listId["id938"];}}
	public string AttachBookmark{ get{return Language.listId["id1087"];}}
	public string YouCanAddYourCommentToBookmark{ get{return Language.listId["id2875"];}}
	public string YouCanAddBookmarkAndComment{ get{return Language.listId["id1084"];}}
	public string Level{ get{return Language.listId["id1115"];}}
	public string EnterCoordinates{ get{return Language.listId["id928"];}}
	public string ThereIsNot{ get{return Language.listId["id1117"];}}
	public string YourComment{ get{return Language.listId["id932"];}}
	public string QuantityOfResourse{ get{return Language.listId["id936"];}}
	public string ChooseBookmarkColour{ get{return Language.listId["id934"];}}
	public string All{ get{return Language.listId["id927"];}}
	public string BtnIncrease{ get{return Language.listId["id7737"];}}
	public string MaximumBookmarks{ get{return Language.listId["id7735"];}}
	public string ToAddBookmark{ get{return Language.listId["id2316"];}}
	public string YouCanIncreaseAmountBookmarks{ get{return Language.listId["id7736"];}}
	/// <summary>
	/// This returns only the message text. No coordinate is checked in this class.
	/// </summary>
	public string EnteredWrongCoordinates{ get{return Language.listId["id929"];}}
	public string DeleteBookmark{ get{return Language.listId["id940"];}}
	public string Alliance{ get{return Language.listId["id1118"];}}
	public string Bookmarks{ get{return Language.listId["id924"];}}
	public string AddBookmark{ get{return Language.listId["id939"];}}
	public string AmountBookmarks{ get{return Language.listId["id7738"];}}
	public string LimitBookmarksPlayerCanIncreaseAmount{ get{return Language.listId["id7739"];}}
	public string Comment{ get{return Language.listId["id2806"];}}
	public string YouAreSureIncreaseAmountBookmarks{ get{return Language.listId["id7740"];}}
	/// <summary>
	/// Reads id1116, a key separate from the Power properties in the clan and bank dialogs.
	/// </summary>
	public string Power{ get{return Language.listId["id1116"];}}
	public string Coordinates{ get{return Language.listId["id2805"];}}
	public string UseBookmarks{ get{return Language.listId["id7734"];}}
	public string ColourOfBookmark{ get{return Language.listId["id2807"];}}
	public string NoBookmarkMatchesParameters{ get{return Language.listId["id925"];}}
	public string GoToCoordinates{ get{return Language.listId["id937"];}}
	public string YouSureDeleteBookmark{ get{return Language.listId["id941"];}}
	public string LocationLevel{ get{return Language.listId["id935"];}}
	/// <summary>
	/// Only the message is returned. This class checks no comment length, whether 40 or any other
	/// limit.
	/// </summary>
	public string YourCommentMax40{ get{return Language.listId["id933"];}}
	public string NoBookmarksAreMade{ get{return Language.listId["id926"];}}
	public string YouCanChangeCommentAndColour{ get{return Language.listId["id930"];}}
	public string ThisIsYourCity{ get{return Language.listId["id1114"];}}
	public string Location{ get{return Language.listId["id931"];}}
}
