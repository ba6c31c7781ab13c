/*
 * Supplies the clan dialog's localized text. Each string property looks up one fixed key in
 * Language.listId every time it is read, so it always returns what the table holds at that moment.
 * Two properties build six-entry JSONArray lists of position titles, one plural and one singular.
 * Each list is built on its first read and cached in a private field, so it keeps the text the
 * table held at that first read.
 */
using UnityEngine;
using SimpleJson;

public class XAlliance_PlayerIn_Dialog
{
	/// <summary>
	/// Nothing is stored, so a later change to the table shows up on the next read.
	/// </summary>
	public string Tab_ClanMembers{ get{return Language.listId["id2067"];}}
	public string Tab_Management{ get{return Language.listId["id2068"];}}
	public string MenuOfClan{ get{return Language.listId["id2073"];}}
	public string ApplicationsForMembership{ get{return Language.listId["id2130"];}}
	public string SendMessageToClanChief{ get{return Language.listId["id13207"];}}
	public string MaxMessageSize120characters{ get{return Language.listId["id2085"];}}
	public string YouHaveToEnterAtLeast2Symbols{ get{return Language.listId["id2867"];}}
	public string MaxLengthOfMessage150Symbols{ get{return Language.listId["id2920"];}}
	public string DisbandClan{ get{return Language.listId["id2136"];}}
	public string Tab_MyClan{ get{return Language.listId["id2066"];}}
	public string EditClanEmblem{ get{return Language.listId["id2157"];}}
	public string WithHelpOfItemChangeClanEmblemYouCanChangeYourClanEmblem{ get{return Language.listId["id2158"];}}
	public string Description{ get{return Language.listId["id13209"];}}
	public string Participants{ get{return Language.listId["id2072"];}}
	public string ChooseTitleForThisJarl{ get{return Language.listId["id8234"];}}
	public string LeaderOfClan{ get{return Language.listId["id2070"];}}
	public string WriteMessage{ get{return Language.listId["id2084"];}}
	public string TransferPower{ get{return Language.listId["id2135"];}}
	public string NoApplications{ get{return Language.listId["id2851"];}}
	public string EnlistmentToClan{ get{return Language.listId["id2129"];}}
	public string MessageToAllClanParticipants{ get{return Language.listId["id2078"];}}
	public string BattlesOfClanParticipants{ get{return Language.listId["id2076"];}}
	public string ChangeDescription{ get{return Language.listId["id2134"];}}
	public string ShowMoreClans{ get{return Language.listId["id640"];}}
	public string ChangeEmblem{ get{return Language.listId["id2133"];}}
	public string HelpOfClanParticipants{ get{return Language.listId["id2077"];}}
	public string ChangeName{ get{return Language.listId["id2132"];}}
	public string Power{ get{return Language.listId["id2071"];}}
	public string SentInvitations{ get{return Language.listId["id2131"];}}
	public string Statistics{ get{return Language.listId["id2075"];}}
	public string ChangingPositions{ get{return Language.listId["id8233"];}}
	public string WallOfClan{ get{return Language.listId["id2081"];}}
	public string WallWithPosts{ get{return Language.listId["id2074"];}}
	public string Tab_ListOfClans{ get{return Language.listId["id2069"];}}
	public string QuitClan{ get{return Language.listId["id2079"];}}
	
	/// <summary>
	/// Holds Positions_Plural. It stays null until the first read, then holds the same array for
	/// the life of this object.
	/// </summary>
	private JSONArray _Positions_Plural;
	public JSONArray Positions_Plural
	{
		get
		{
			// This null check means the list is built only once. Callers all get this one
			// instance, so any caller that adds to or edits it changes what every later read
			// returns.
			if(_Positions_Plural == null)
			{
				// Entries are added in a fixed order, so indexes 0 to 5 here line up with indexes
				// 0 to 5 in Positions, which also holds six entries.
				_Positions_Plural = new JSONArray();
				_Positions_Plural.Add(Language.listId["id6078"]);
				_Positions_Plural.Add(Language.listId["id6079"]);
				_Positions_Plural.Add(Language.listId["id6110"]);
				_Positions_Plural.Add(Language.listId["id6111"]);
				_Positions_Plural.Add(Language.listId["id6112"]);
				_Positions_Plural.Add(Language.listId["id6113"]);
			}
			return _Positions_Plural;
		}
	}
	
	/// <summary>
	/// Uses the same build-once cache as _Positions_Plural, filled from a different set of six
	/// keys.
	/// </summary>
	private JSONArray _Positions;
	public JSONArray Positions
	{
		get
		{
			if(_Positions == null)
			{
				// For example, index 0 of the finished array holds the text for id2123 and index 5
				// holds the text for id2128.
				_Positions = new JSONArray();
				_Positions.Add(Language.listId["id2123"]);
				_Positions.Add(Language.listId["id2124"]);
				_Positions.Add(Language.listId["id2125"]);
				_Positions.Add(Language.listId["id2126"]);
				_Positions.Add(Language.listId["id2127"]);
				_Positions.Add(Language.listId["id2128"]);
			}
			return _Positions;
		}
	}
}
