/*
 * Provides the localized text for linking, unlinking and restoring a game account. Every property
 * returns one fixed Language.listId entry and reads it on each access. The properties fall into
 * groups that share a prefix (LinkUnlink, GameAccountFound, AuthorizationFailed, Restore). The
 * keys within a group are not always consecutive, so each property must be matched to its own key
 * rather than inferred from its neighbours.
 */
using UnityEngine;

public class XGameAccountConnection_Dialog
{
	public string RestoreSave_Text{ get{return Language.listId["id11438"];}}
	public string LinkUnlink_AccountLinked{ get{return Language.listId["id11423"];}}
	public string Influence{ get{return Language.listId["id11539"];}}
	public string GameAccountFound_RestoreProgress{ get{return Language.listId["id11431"];}}
	public string YouTryingRestoreTheSameAccount{ get{return Language.listId["id11416"];}}
	public string LinkUnlink_Text{ get{return Language.listId["id11422"];}}
	public string GameAccountFound_Info{ get{return Language.listId["id11427"];}}
	public string GameAccountFound_Warning{ get{return Language.listId["id11433"];}}
	/// <summary>
	/// The AuthorizationFailed properties each read their own key. The text comes back as stored,
	/// and no error code value is inserted here.
	/// </summary>
	public string AuthorizationFailed_ErrorCode{ get{return Language.listId["id11533"];}}
	public string LinkUnlink_Captoin{ get{return Language.listId["id11420"];}}
	public string HelpWhatNeedPlayerMemory_Text{ get{return Language.listId["id11501"];}}
	public string LinkUnlink_AccountUnlinked{ get{return Language.listId["id11424"];}}
	public string YoursGameProgressWasntSavedAndWillBeLost{ get{return Language.listId["id11414"];}}
	public string Kingdom{ get{return Language.listId["id11535"];}}
	public string GameAccountFound_Text1{ get{return Language.listId["id11432"];}}
	public string PalacesLevel{ get{return Language.listId["id11537"];}}
	public string GameAccountFound_CurrentGameInfo{ get{return Language.listId["id11429"];}}
	public string AuthorizationFailed_WrongInfo{ get{return Language.listId["id11417"];}}
	public string GameAccountFound_ReplaceAccount{ get{return Language.listId["id11428"];}}
	public string AuthorizationFailed{ get{return Language.listId["id11532"];}}
	/// <summary>
	/// This is a separate entry (id11415) from the property without the suffix (id11414), so the
	/// two can carry different wording.
	/// </summary>
	public string YoursGameProgressWasntSavedAndWillBeLost_qtn{ get{return Language.listId["id11415"];}}
	public string YourGameAccountHasBeenLinked{ get{return Language.listId["id11402"];}}
	public string UnlinkBtn{ get{return Language.listId["id11442"];}}
	public string HelpSaveLoadPlayer_Text{ get{return Language.listId["id11500"];}}
	/// <summary>
	/// Only the label is returned. Any date shown next to it comes from elsewhere.
	/// </summary>
	public string LinkingDate{ get{return Language.listId["id11536"];}}
	public string RestoreSaveCaption{ get{return Language.listId["id11437"];}}
	public string AuthorizationFailed_Text{ get{return Language.listId["id11534"];}}
	public string AuthorizationFailed_AccountDetailsNotFound{ get{return Language.listId["id11419"];}}
	public string RestoreCaption{ get{return Language.listId["id11434"];}}
	public string GameAccountFound_Text{ get{return Language.listId["id11430"];}}
	public string GameAccountFound_AccountLinkedToGame{ get{return Language.listId["id11426"];}}
	public string StartOfTheGame{ get{return Language.listId["id11538"];}}
	public string LinkBtn{ get{return Language.listId["id11441"];}}
	public string LinkCurrentAccountBtn{ get{return Language.listId["id11440"];}}
	public string RestoreSave_Question{ get{return Language.listId["id11421"];}}
	public string RestoreCaption_Text{ get{return Language.listId["id11436"];}}
	public string YouCanRestoreYourGameProgress{ get{return Language.listId["id11401"];}}
	public string AuthorizationFailed_ServiceUnavailable{ get{return Language.listId["id11418"];}}
	public string GameAccountFound_Caption{ get{return Language.listId["id11425"];}}
	public string RestoreCaption_RestoreGameProgress{ get{return Language.listId["id11435"];}}
}
