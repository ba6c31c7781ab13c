/// <summary>
/// Provides forty-eight read-only texts and holds no state of its own. Each getter indexes
/// Language.listId with a key fixed in the code, so every instance returns the same texts and the
/// lookup runs again on every read. No two properties here share a key. The result depends only on
/// what Language.listId holds at the moment of the read.
/// </summary>
public class XMail_Dialog
{
	/// <summary>
	/// The success and failure texts for an onslaught read neighbouring keys, id6296 here and
	/// id6297 below, apart from the other report texts near id2232.
	/// </summary>
	public string SuccessfulOnslaught => Language.listId["id6296"];

	public string ResourcesReceived => Language.listId["id2320"];

	public string YouReceivedGift => Language.listId["id2314"];

	public string Location => Language.listId["id2249"];

	public string EnemySuccessfullyConductedEspionage => Language.listId["id2245"];

	public string PlayerJoinedClan => Language.listId["id2273"];

	public string SavedContact => Language.listId["id2250"];

	public string Tab_Reports => Language.listId["id2226"];

	public string ReinforcementsDefeated => Language.listId["id2243"];

	public string YourReinforcementsArrived => Language.listId["id2241"];

	/// <summary>
	/// A read inside a loop repeats the lookup on each pass. Reading once before the loop gives the
	/// same text unless the list changes in between.
	/// </summary>
	public string LoadingMessages => Language.listId["id2848"];

	public string UnsuccessfulEspionage => Language.listId["id2235"];

	public string CommentToContact => Language.listId["id2255"];

	public string UnsuccessfulOnslaught => Language.listId["id6297"];

	public string ReinforcementTookOver => Language.listId["id2247"];

	public string YouExposedEspionage => Language.listId["id2244"];

	public string NoLetters => Language.listId["id2915"];

	public string Tab_Dialogs => Language.listId["id2225"];

	public string Alliance => Language.listId["id2252"];

	public string ShowFullList => Language.listId["id5688"];

	public string InvitationAccepted => Language.listId["id2278"];

	public string YourPositionInClanChanged => Language.listId["id2276"];

	public string YourReinforcementsWithdrawn => Language.listId["id2240"];

	public string SystemMessage => Language.listId["id2315"];

	public string SuccessfulCollectionOfResources => Language.listId["id2238"];

	/// <summary>
	/// Win_Name and Name read distinct keys, so one cannot stand in for the other.
	/// </summary>
	public string Win_Name => Language.listId["id2224"];

	public string Tab_System => Language.listId["id2228"];

	public string Name => Language.listId["id2251"];

	public string ClansBattleSpyDetected => Language.listId["id7705"];

	public string YourRequestBeenDenied => Language.listId["id2270"];

	public string YouLeftClan => Language.listId["id2271"];

	public string UnsuccessfulAttack => Language.listId["id2233"];

	public string UnsuccessfulDefense => Language.listId["id2237"];

	public string InvitationToClan => Language.listId["id2269"];

	public string InvitationBeenDenied => Language.listId["id2277"];

	/// <summary>
	/// Town and City look up different keys and so may return different words.
	/// </summary>
	public string Town => Language.listId["id2253"];

	public string ArrivedReinforcements => Language.listId["id2239"];

	public string City => Language.listId["id2248"];

	public string YouHaveBeenLeftByReinforcements => Language.listId["id2246"];

	public string SuccessfulDefense => Language.listId["id2236"];

	public string PlayerLeftClan => Language.listId["id2272"];

	public string UnsuccessfulGoldHarvest => Language.listId["id7838"];

	public string SuccessfulEspionage => Language.listId["id2234"];

	public string ShowMoreDetailed => Language.listId["id3407"];

	/// <summary>
	/// SuccessfulAttack and UnsuccessfulAttack read consecutive keys, id2232 and id2233.
	/// </summary>
	public string SuccessfulAttack => Language.listId["id2232"];

	public string MessageToAllClanParticipants => Language.listId["id2279"];

	public string Tab_Contacts => Language.listId["id2227"];

	public string ChosenNewLeaderOfClan => Language.listId["id2275"];
	}
