/*
 * Gathers the texts for the kingdoms war screens. Most are plain string properties resolved from
 * Language.listId by a fixed key on each read. Two JSONArray lists, LocationName and
 * LocationDescription, are built lazily: the first read creates the array, fills it from nine keys
 * in a fixed order and keeps it in a private field, and later reads return that same array.
 * Because the arrays are cached and the strings are not, a later change to the table shows up in
 * the string properties but not in lists that were already built.
 */
using SimpleJson;

public class XKingdomsWar
{
	public string CompetitionEndedAt => (string)Language.listId["id11450"];

	public string UseItemMoveYourTownOnGlobalMapOrAnotherKingdom => (string)Language.listId["id12978"];

	public string ItemAllowsReturnYourTownInYourKingdom => (string)Language.listId["id11454"];

	public string RelocateCannotWithHelpOfItemAvailableForClanMembers => (string)Language.listId["id11463"];

	public string ScreenRelocatedToYourHomeKingdom_Text => (string)Language.listId["id11468"];

	public string SystemMessageChat_Text => (string)Language.listId["id13247"];

	public string KvkTwoVictoryCompetitions_Text => (string)Language.listId["id12641"];

	public string YouCannotCreateClanInAnotherKingdom => (string)Language.listId["id11540"];

	public string ArrivedFromKingdomPlayerScreen => (string)Language.listId["id11503"];

	public string YouCannotTakePartOnslaughtThatIsTakingPlaceInAnotherKingdom => (string)Language.listId["id11484"];

	public string VictoryInCompetitionMessages_Text => (string)Language.listId["id11496"];

	public string YouGetItemsForTakingPartInTheCompetition => (string)Language.listId["id11598"];

	public string YourTownsEchoCaption => (string)Language.listId["id11475"];

	public string ArrivedFrom => (string)Language.listId["id11449"];

	public string YourKingdom => (string)Language.listId["id11473"];

	public string RelocateForDurationOfCompetition => (string)Language.listId["id11464"];

	public string YouCannotAttackJarlsInEnemyKingdomIfHeNoClan => (string)Language.listId["id11599"];

	public string ScreenBonusKingdomsCompetition_Text => (string)Language.listId["id11502"];

	public string InHomeKingdom => (string)Language.listId["id12648"];

	public string CompetitionStatistics => (string)Language.listId["id11452"];

	public string NewLocations_GiftsOfGods => (string)Language.listId["id12628"];

	public string YouCannotUseItemWhileAnotherKingdom => (string)Language.listId["id11471"];

	public string YouCannotJoinOnslaughtInAnotherKingdom => (string)Language.listId["id11485"];

	public string ConditionsOfReturnFromAnotherKingdom => (string)Language.listId["id11453"];

	public string SystemMessageChat => (string)Language.listId["id13246"];

	public string ItemUsedRelocateYourTownToAnEnemyKingdom_Text => (string)Language.listId["id11455"];

	public string YouWantToGoCoordinatesYourTownsEcho => (string)Language.listId["id11476"];

	public string KingdomsBattleRevengeEnds => (string)Language.listId["id12753"];

	public string OpponentKingdom => (string)Language.listId["id11461"];

	public string YouCannotPerformActionWhileBeingInYourHomeKingdom => (string)Language.listId["id11520"];

	public string LocationNotOccupiedSelectOneOptions => (string)Language.listId["id11458"];

	public string YouCannotCreateClanInAnotherKingdom_Text => (string)Language.listId["id11541"];

	public string NewLocationsGoldOfTheGods_BonusScreen => (string)Language.listId["id11543"];

	public string AreYouSureWantReturnYourTownBackYourHomeKingdom => (string)Language.listId["id11504"];

	public string YourKingdomNotTakePartInCompetitionBecouseYoursKingdomYoung => (string)Language.listId["id11600"];

	public string NotOccupiedCanMoveTownSelectItem => (string)Language.listId["id12976"];

	public string KingdomsBattleEndYouCannotRelocateYourTownHere => (string)Language.listId["id11518"];

	public string UseItemMoveYourTownOnGlobalMap => (string)Language.listId["id12977"];

	public string JarlsWithoutPoints => (string)Language.listId["id11456"];

	public string InEnemyKingdom => (string)Language.listId["id12650"];

	public string RelocateWithHelpOfItemAvailableForClanMembers => (string)Language.listId["id11466"];

	public string CompetitionEndsIn => (string)Language.listId["id11451"];

	public string MessagesInChatCanViewOnlyJarlsInEnemyKingdom => (string)Language.listId["id11546"];

	public string RankingBtn => (string)Language.listId["id11497"];

	public string OtherOppositions => (string)Language.listId["id11462"];

	public string AreYouSureWantRelocateYourTownAnEnemyKingdom => (string)Language.listId["id11505"];

	public string TheLocationYourTownBeforeItWasRelocatedAnotherKingdom => (string)Language.listId["id11498"];

	public string YouCannotQuitClanWhileAnotherKingdom => (string)Language.listId["id11470"];

	public string YouCannotRelocateYourTownHereBattleEndsOneMinute => (string)Language.listId["id11968"];

	public string RefreshPoint_Label => (string)Language.listId["id13245"];

	public string InHomeAndEnemyKingdoms => (string)Language.listId["id12649"];

	public string KingdomsBattle_Plashka => (string)Language.listId["id11549"];

	public string YourOpponentInCompetition => (string)Language.listId["id11474"];

	public string WithHelpOfItemNYouAtAnyMomentKindomsWarYouCanTransferTown_Text1 => (string)Language.listId["id12975"];

	/// <summary>
	/// ScreenRelocatedToAnotherKingdom_Text (id11467) and ScreenRelocatedToYourHomeKingdom_Text
	/// (id11468) use neighbouring keys but are separate entries, so keep them apart when editing.
	/// </summary>
	public string ScreenRelocatedToAnotherKingdom_Text => (string)Language.listId["id11467"];

	public string LocationOccupiedCaption => (string)Language.listId["id11459"];

	public string KingdomsBattle_Revenge => (string)Language.listId["id12538"];

	public string YouCannotCapturePlaceOfPowerInEnemyKingdom_Text => (string)Language.listId["id11551"];

	public string YouCantLongerSendMessagesChat => (string)Language.listId["id11472"];

	public string ItemMovingBeginner_Text => (string)Language.listId["id11486"];

	public string RelocateToChangeKingdom => (string)Language.listId["id11465"];

	public string KingdomsCompetitionEndsIn => (string)Language.listId["id11457"];

	public string LocationOccupiedCaption_Text => (string)Language.listId["id11460"];

	public string YouCannotHelpThisJarlBecauseInAnotherKingdom => (string)Language.listId["id11547"];

	public string JarlInAnotherKingdomYouCannotSendReinforcements => (string)Language.listId["id11477"];

	/// <summary>
	/// This name differs from WithHelpOfItem..._Text1 only by the suffix, yet it reads id11469
	/// while the other reads id12975.
	/// </summary>
	public string WithHelpOfItemNYouAtAnyMomentKindomsWarYouCanTransferTown => (string)Language.listId["id11469"];

	/// <summary>
	/// Cache for LocationName. It is null until the getter first runs, then keeps the filled array
	/// for the life of the instance.
	/// </summary>
	private JSONArray _LocationName;

	/// <summary>
	/// Cache for LocationDescription, filled separately from LocationName, so reading one list
	/// never builds the other.
	/// </summary>
	private JSONArray _LocationDescription;

	/// <summary>
	/// Returns the location names as a JSONArray in which position is the index. For example, index
	/// 0 holds id12605, index 5 holds id12610 and index 8 holds id13329.
	/// </summary>
	public JSONArray LocationName
	{
		get
		{
			// The early return makes the fill run once. Without it, every read would create and
			// refill a new array, and references taken earlier would no longer be the cached one.
			if (this._LocationName != null) return this._LocationName;
			this._LocationName = new JSONArray();
			// Entries are added in index order. The first six keys run from id12605 to id12610,
			// then the last three jump to id13327–id13329, so inserting an entry here shifts every
			// later index.
			this._LocationName.Add(Language.listId["id12605"]);
			this._LocationName.Add(Language.listId["id12606"]);
			this._LocationName.Add(Language.listId["id12607"]);
			this._LocationName.Add(Language.listId["id12608"]);
			this._LocationName.Add(Language.listId["id12609"]);
			this._LocationName.Add(Language.listId["id12610"]);
			// Items are added exactly as taken from the table, without the string cast the other
			// properties use.
			this._LocationName.Add(Language.listId["id13327"]);
			this._LocationName.Add(Language.listId["id13328"]);
			this._LocationName.Add(Language.listId["id13329"]);
			// The returned array is the cached instance itself, so a caller that adds to it or
			// removes from it changes what every later read sees.
			return this._LocationName;
		}
	}

	/// <summary>
	/// Built the same way as LocationName with nine entries, so every index from 0 to 8 is valid in
	/// both lists. Here index 0 is id12611 and index 8 is id13332.
	/// </summary>
	public JSONArray LocationDescription
	{
		get
		{
			if (this._LocationDescription != null) return this._LocationDescription;
			this._LocationDescription = new JSONArray();
			this._LocationDescription.Add(Language.listId["id12611"]);
			this._LocationDescription.Add(Language.listId["id12612"]);
			this._LocationDescription.Add(Language.listId["id12613"]);
			this._LocationDescription.Add(Language.listId["id12614"]);
			this._LocationDescription.Add(Language.listId["id12615"]);
			this._LocationDescription.Add(Language.listId["id12616"]);
			// From this point the keys jump to id13330–id13332, matching the jump to
			// id13327–id13329 at positions 6 to 8 in LocationName.
			this._LocationDescription.Add(Language.listId["id13330"]);
			this._LocationDescription.Add(Language.listId["id13331"]);
			this._LocationDescription.Add(Language.listId["id13332"]);
			return this._LocationDescription;
		}
	}
}
