/*
 * Collects the localized texts for the daily competitions dialog: tab captions, status labels,
 * countdown phrases, descriptions of personal, clan and kingdom competitions, reward and bonus
 * texts, and invader notices. Each string property looks up its key in Language.listId on every
 * read and casts it to string. Four JSONArray properties (LeagueName, TasksForCompetition,
 * LeagueNameInfo, TasksForCompetitionName) are filled lazily on first read and cached per
 * instance. Callers index those arrays by position, and the order of the Add calls fixes what each
 * position holds. The four cache fields are the only state, and the constructor is empty, so no
 * setup call is needed before reading.
 */
using SimpleJson;
public class XDailyCompetitions_Dialog {
	public XDailyCompetitions_Dialog() {
	}
	/// <summary>
	/// Several point-related texts read separate keys: Points (id5567), Points_Parameter (id11525),
	/// NPoints (id5570), ClanPoints (id5866) and Tab_Points (id13220). Pick the property whose text
	/// fits the place where it is shown.
	/// </summary>
	public string Points {
		get {
			return (string)Language.listId ["id5567"];
		}
	}
	/// <summary>
	/// The invader and bonus tab captions are separate entries: TabName id13199,
	/// TabInvadersAndBonus id13200, TabInvaders id13201 and Tab_Bonus id13202.
	/// </summary>
	public string TabInvaders {
		get {
			return (string)Language.listId ["id13201"];
		}
	}
	public string BeCompletedIn {
		get {
			return (string)Language.listId ["id5556"];
		}
	}
	public string BonusesForKingdomsBattleRevenge {
		get {
			return (string)Language.listId ["id12539"];
		}
	}
	public string PointsJarlsWhoJoinedTheClanAfterCompetitionNotCountTheTotalClanPoints {
		get {
			return (string)Language.listId ["id11595"];
		}
	}
	public string BattleOfClansGlobalCompetitionBetweenClansFomAroundUnitedKingdom {
		get {
			return (string)Language.listId ["id13372"];
		}
	}
	/// <summary>
	/// UntilEndOfCompetition (id6116) and TillEndOfCompetitionLeft (id5562) are distinct texts,
	/// just as WillStartIn, CompetitionWillStartIn and UntilBeginingOfCompetition are on the start
	/// side.
	/// </summary>
	public string UntilEndOfCompetition {
		get {
			return (string)Language.listId ["id6116"];
		}
	}
	/// <summary>
	/// Tab_Clansmen, Tab_Kingdoms, Tab_Clan, Tab_Rating and Tab_Info each have their own key, so
	/// renaming one tab affects only that caption.
	/// </summary>
	public string Tab_Clansmen {
		get {
			return (string)Language.listId ["id11447"];
		}
	}
	/// <summary>
	/// This retribution victory text (id13326) is separate from VictoryInKingdomsCompetition_Text
	/// (id11491).
	/// </summary>
	public string VictoryKingdomsRetributionCompetition_Text {
		get {
			return (string)Language.listId ["id13326"];
		}
	}
	public string WillStartIn {
		get {
			return (string)Language.listId ["id5557"];
		}
	}
	public string YouCannotGainPointsAndGetRewards {
		get {
			return (string)Language.listId ["id13221"];
		}
	}
	public string ShowMore {
		get {
			return (string)Language.listId ["id8254"];
		}
	}
	public string ShowFullList {
		get {
			return (string)Language.listId ["id5574"];
		}
	}
	public string Points_Parameter {
		get {
			return (string)Language.listId ["id11525"];
		}
	}
	/// <summary>
	/// The three kingdom-competition texts use separate keys: _Text (id11487), _Text1 (id11488) and
	/// this _Task_Text variant (id11489).
	/// </summary>
	public string ThisCompetitionBetweenKingdomsWhichAnyJarl_Task_Text {
		get {
			return (string)Language.listId ["id11489"];
		}
	}
	public string Personal {
		get {
			return (string)Language.listId ["id5552"];
		}
	}
	public string TillEndOfCompetitionLeft {
		get {
			return (string)Language.listId ["id5562"];
		}
	}
	/// <summary>
	/// CompetitionCompleted (id5558) and Completed (id5555) are separate entries. Pick the one that
	/// matches the place where the label is shown.
	/// </summary>
	public string CompetitionCompleted {
		get {
			return (string)Language.listId ["id5558"];
		}
	}
	public string EarnPointsByCompletingQuestsSizeOfAwardsWillDependOnTotalPointsEarnedByAllParticipantsOfYourClanInCourseOfTheCompetition {
		get {
			return (string)Language.listId ["id5865"];
		}
	}
	public string Tab_Kingdoms {
		get {
			return (string)Language.listId ["id11448"];
		}
	}
	public string YouCanViewListOfAllLeaguesInCompetition {
		get {
			return (string)Language.listId ["id6263"];
		}
	}
	public string Upcoming {
		get {
			return (string)Language.listId ["id7544"];
		}
	}
	/// <summary>
	/// Reads id660 and casts it like the others. The name is kept exactly as callers use it.
	/// </summary>
	public string Connected_Win_Name_PointsMemberClan {
		get {
			return (string)Language.listId ["id660"];
		}
	}
	public string JarlsMustDefeatInvaders {
		get {
			return (string)Language.listId ["id7876"];
		}
	}
	public string ParticipateInDailyCompetitionsAndGetForThisVariousItemsResourcesGoldAndOtherValuablePrizesWhichWillProvideYouWithAdditionalAdvantageOverEnemy {
		get {
			return (string)Language.listId ["id5548"];
		}
	}
	public string Expected {
		get {
			return (string)Language.listId ["id5553"];
		}
	}
	public string InThisDailyCompetitionWithinFixedTimeJarlsfightAmongEachOtherForRightToTakeHighestRankingStepAndGetTheirRewardYouAlsoReceiveSpecialPrizesForAchievementOfEachCheckpoint {
		get {
			return (string)Language.listId ["id5561"];
		}
	}
	public string Completed {
		get {
			return (string)Language.listId ["id5555"];
		}
	}
	public string Clan {
		get {
			return (string)Language.listId ["id5551"];
		}
	}
	public string ThisCompetitionBetweenKingdomsWhichAnyJarl_Text {
		get {
			return (string)Language.listId ["id11487"];
		}
	}
	public string Tab_Bonus {
		get {
			return (string)Language.listId ["id13202"];
		}
	}
	public string Ended {
		get {
			return (string)Language.listId ["id7543"];
		}
	}
	public string TabName {
		get {
			return (string)Language.listId ["id13199"];
		}
	}
	public string ThisIsAPersonalCompetitionConductedBetweenAllJarlsMeaningOfCompetitionIsSimpleAllJarlsCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPoints {
		get {
			return (string)Language.listId ["id5576"];
		}
	}
	public string Tab_Clan {
		get {
			return (string)Language.listId ["id11515"];
		}
	}
	public string PlaceInRating {
		get {
			return (string)Language.listId ["id5564"];
		}
	}
	public string ToParticipateInThisKindOfCompetitionYouHaveToJoinClan {
		get {
			return (string)Language.listId ["id6118"];
		}
	}
	public string Leagues {
		get {
			return (string)Language.listId ["id6119"];
		}
	}
	public string Tab_Rating {
		get {
			return (string)Language.listId ["id5560"];
		}
	}
	public string ClanAchievements {
		get {
			return (string)Language.listId ["id5847"];
		}
	}
	public string JarlsTakingTheTopPlacesInTheQuestWillGetTheirWell_earnedReward {
		get {
			return (string)Language.listId ["id5575"];
		}
	}
	public string TimeLimitBonus {
		get {
			return (string)Language.listId ["id7919"];
		}
	}
	public string TypeN {
		get {
			return (string)Language.listId ["id5549"];
		}
	}
	public string Reward {
		get {
			return (string)Language.listId ["id5569"];
		}
	}
	public string NoDailyQuests {
		get {
			return (string)Language.listId ["id5579"];
		}
	}
	public string EarnPointsByCompletingFollowingTasksDependingOnNumberOfCompletedTasksAndAsResultScoredPointsWillChangeSizeOfRewardYouGetAfterCompletionOfCompetition {
		get {
			return (string)Language.listId ["id5565"];
		}
	}
	public string Tab_Info {
		get {
			return (string)Language.listId ["id5559"];
		}
	}
	public string AllJarlsTakingTopPlacesInTheResultsTableOfTheQuestWillBeRightfullyRewardedForTheirCourageAndDetermination {
		get {
			return (string)Language.listId ["id5580"];
		}
	}
	public string ThisCompetitionBetweenKingdomsNeedClan_Text {
		get {
			return (string)Language.listId ["id12842"];
		}
	}
	public string KingdomN {
		get {
			return (string)Language.listId ["id5573"];
		}
	}
	public string Elite {
		get {
			return (string)Language.listId ["id5550"];
		}
	}
	public string ThisCompetitionBetweenKingdomsWhichAnyJarl_Text1 {
		get {
			return (string)Language.listId ["id11488"];
		}
	}
	public string MyClanInRanking {
		get {
			return (string)Language.listId ["id11517"];
		}
	}
	public string Global {
		get {
			return (string)Language.listId ["id11483"];
		}
	}
	/// <summary>
	/// Uses id5547, a different key from the Win_Name of the player menu class, so the two captions
	/// are independent.
	/// </summary>
	public string Win_Name {
		get {
			return (string)Language.listId ["id5547"];
		}
	}
	public string VictoryInKingdomsCompetition {
		get {
			return (string)Language.listId ["id11490"];
		}
	}
	public string BonusesForVictory {
		get {
			return (string)Language.listId ["id12841"];
		}
	}
	public string CompetitionWillStartIn {
		get {
			return (string)Language.listId ["id5563"];
		}
	}
	/// <summary>
	/// Active, Upcoming and Ended read id7542, id7544 and id7543 respectively, so the property
	/// order does not match the key order.
	/// </summary>
	public string Active {
		get {
			return (string)Language.listId ["id7542"];
		}
	}
	public string PositionInRanking {
		get {
			return (string)Language.listId ["id12601"];
		}
	}
	public string Tab_Points {
		get {
			return (string)Language.listId ["id13220"];
		}
	}
	public string ClanPoints {
		get {
			return (string)Language.listId ["id5866"];
		}
	}
	public string New {
		get {
			return (string)Language.listId ["id5554"];
		}
	}
	public string InThisDailyCompetitionWithinAllottedTimeClansAreFightingAmongThemselvesForRightToOccupyHighestLevelRankingCompetitionsAndGetYourRewardYouWillAlsoReceiveSpecialPrizesForAchievementOfEachCheckpoint {
		get {
			return (string)Language.listId ["id5841"];
		}
	}
	public string Tasks {
		get {
			return (string)Language.listId ["id5568"];
		}
	}
	public string Return {
		get {
			return (string)Language.listId ["id7920"];
		}
	}
	public string YourLeague {
		get {
			return (string)Language.listId ["id5571"];
		}
	}
	public string ThisClanCompetitionConductedAmongAllClansMeaningOfCompetitionIsSimpleAllClansAreCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPointsPleaseNoteThatThisCompetitionMayParticipateOnlyClan {
		get {
			return (string)Language.listId ["id5577"];
		}
	}
	public string ShowAllRewards {
		get {
			return (string)Language.listId ["id13219"];
		}
	}
	public string NPoints {
		get {
			return (string)Language.listId ["id5570"];
		}
	}
	public string VictoryInKingdomsCompetition_Text {
		get {
			return (string)Language.listId ["id11491"];
		}
	}
	public string InvadersDisappear {
		get {
			return (string)Language.listId ["id7875"];
		}
	}
	public string YouClanHasnotYetEarnedPointsInThisCompetition {
		get {
			return (string)Language.listId ["id5867"];
		}
	}
	public string Bonus {
		get {
			return (string)Language.listId ["id7918"];
		}
	}
	public string UntilBeginingOfCompetition {
		get {
			return (string)Language.listId ["id6117"];
		}
	}
	public string TabInvadersAndBonus {
		get {
			return (string)Language.listId ["id13200"];
		}
	}
	public string Achievements {
		get {
			return (string)Language.listId ["id5566"];
		}
	}
	/// <summary>
	/// Cache for LeagueName: it stays null until the first read and then holds the same array for
	/// the life of this instance.
	/// </summary>
	private JSONArray _LeagueName;
	/// <summary>
	/// Holds seven entries, id5582 to id5588, at indices 0 to 6, so index 7 or higher is out of
	/// range. Once built it is never refreshed from Language.listId, and changes a caller makes to
	/// it persist for every later read.
	/// </summary>
	public JSONArray LeagueName {
		get {
			if (_LeagueName != null)
				return _LeagueName;
			_LeagueName = new JSONArray();
			_LeagueName.Add (Language.listId ["id5582"]);
			_LeagueName.Add (Language.listId ["id5583"]);
			_LeagueName.Add (Language.listId ["id5584"]);
			_LeagueName.Add (Language.listId ["id5585"]);
			_LeagueName.Add (Language.listId ["id5586"]);
			_LeagueName.Add (Language.listId ["id5587"]);
			_LeagueName.Add (Language.listId ["id5588"]);
			return _LeagueName;
		}
	}
	/// <summary>
	/// Cache for TasksForCompetition, filled once by the getter below.
	/// </summary>
	private JSONArray _TasksForCompetition;
	/// <summary>
	/// Holds fifty entries at indices 0 to 49. The keys are not contiguous, but positions are:
	/// indices 0 to 20 hold id5589 to id5609, 21 to 27 hold id6120 to id6126, 28 to 33 hold id8226
	/// to id8231, 34 and 35 hold id11605 and id11606, 36 holds id11864, 37 to 46 hold id12617 to
	/// id12626, and 47 to 49 hold id13376 to id13378.
	/// </summary>
	public JSONArray TasksForCompetition {
		get {
			if (_TasksForCompetition != null)
				return _TasksForCompetition;
			// New entries belong at the end, because inserting one in the middle shifts the index
			// of every entry after it.
			_TasksForCompetition = new JSONArray();
			_TasksForCompetition.Add (Language.listId ["id5589"]);
			_TasksForCompetition.Add (Language.listId ["id5590"]);
			_TasksForCompetition.Add (Language.listId ["id5591"]);
			_TasksForCompetition.Add (Language.listId ["id5592"]);
			_TasksForCompetition.Add (Language.listId ["id5593"]);
			_TasksForCompetition.Add (Language.listId ["id5594"]);
			_TasksForCompetition.Add (Language.listId ["id5595"]);
			_TasksForCompetition.Add (Language.listId ["id5596"]);
			_TasksForCompetition.Add (Language.listId ["id5597"]);
			_TasksForCompetition.Add (Language.listId ["id5598"]);
			_TasksForCompetition.Add (Language.listId ["id5599"]);
			_TasksForCompetition.Add (Language.listId ["id5600"]);
			_TasksForCompetition.Add (Language.listId ["id5601"]);
			_TasksForCompetition.Add (Language.listId ["id5602"]);
			_TasksForCompetition.Add (Language.listId ["id5603"]);
			_TasksForCompetition.Add (Language.listId ["id5604"]);
			_TasksForCompetition.Add (Language.listId ["id5605"]);
			_TasksForCompetition.Add (Language.listId ["id5606"]);
			_TasksForCompetition.Add (Language.listId ["id5607"]);
			_TasksForCompetition.Add (Language.listId ["id5608"]);
			_TasksForCompetition.Add (Language.listId ["id5609"]);
			// The key numbering jumps here, but positions continue without a gap: this entry is
			// index 21.
			_TasksForCompetition.Add (Language.listId ["id6120"]);
			_TasksForCompetition.Add (Language.listId ["id6121"]);
			_TasksForCompetition.Add (Language.listId ["id6122"]);
			_TasksForCompetition.Add (Language.listId ["id6123"]);
			_TasksForCompetition.Add (Language.listId ["id6124"]);
			_TasksForCompetition.Add (Language.listId ["id6125"]);
			_TasksForCompetition.Add (Language.listId ["id6126"]);
			_TasksForCompetition.Add (Language.listId ["id8226"]);
			_TasksForCompetition.Add (Language.listId ["id8227"]);
			_TasksForCompetition.Add (Language.listId ["id8228"]);
			_TasksForCompetition.Add (Language.listId ["id8229"]);
			_TasksForCompetition.Add (Language.listId ["id8230"]);
			_TasksForCompetition.Add (Language.listId ["id8231"]);
			_TasksForCompetition.Add (Language.listId ["id11605"]);
			_TasksForCompetition.Add (Language.listId ["id11606"]);
			_TasksForCompetition.Add (Language.listId ["id11864"]);
			_TasksForCompetition.Add (Language.listId ["id12617"]);
			_TasksForCompetition.Add (Language.listId ["id12618"]);
			_TasksForCompetition.Add (Language.listId ["id12619"]);
			_TasksForCompetition.Add (Language.listId ["id12620"]);
			_TasksForCompetition.Add (Language.listId ["id12621"]);
			_TasksForCompetition.Add (Language.listId ["id12622"]);
			_TasksForCompetition.Add (Language.listId ["id12623"]);
			_TasksForCompetition.Add (Language.listId ["id12624"]);
			_TasksForCompetition.Add (Language.listId ["id12625"]);
			_TasksForCompetition.Add (Language.listId ["id12626"]);
			// The last three Adds fill indices 47 to 49, so 49 is the highest valid index.
			_TasksForCompetition.Add (Language.listId ["id13376"]);
			_TasksForCompetition.Add (Language.listId ["id13377"]);
			_TasksForCompetition.Add (Language.listId ["id13378"]);
			return _TasksForCompetition;
		}
	}
	/// <summary>
	/// Cache for LeagueNameInfo, null until the first read.
	/// </summary>
	private JSONArray _LeagueNameInfo;
	/// <summary>
	/// Holds seven entries, id12509 to id12515, at indices 0 to 6, the same count as LeagueName. It
	/// follows the same build-once rule, so later changes to the language table are not picked up.
	/// </summary>
	public JSONArray LeagueNameInfo {
		get {
			if (_LeagueNameInfo != null)
				return _LeagueNameInfo;
			_LeagueNameInfo = new JSONArray();
			_LeagueNameInfo.Add (Language.listId ["id12509"]);
			_LeagueNameInfo.Add (Language.listId ["id12510"]);
			_LeagueNameInfo.Add (Language.listId ["id12511"]);
			_LeagueNameInfo.Add (Language.listId ["id12512"]);
			_LeagueNameInfo.Add (Language.listId ["id12513"]);
			_LeagueNameInfo.Add (Language.listId ["id12514"]);
			_LeagueNameInfo.Add (Language.listId ["id12515"]);
			return _LeagueNameInfo;
		}
	}
	/// <summary>
	/// Cache for TasksForCompetitionName, null until the first read.
	/// </summary>
	private JSONArray _TasksForCompetitionName;
	/// <summary>
	/// Holds twenty-one entries, id5812 to id5832, at indices 0 to 20. TasksForCompetition holds
	/// fifty, so an index from 21 to 49 is valid there but out of range here.
	/// </summary>
	public JSONArray TasksForCompetitionName {
		get {
			if (_TasksForCompetitionName != null)
				return _TasksForCompetitionName;
			_TasksForCompetitionName = new JSONArray();
			_TasksForCompetitionName.Add (Language.listId ["id5812"]);
			_TasksForCompetitionName.Add (Language.listId ["id5813"]);
			_TasksForCompetitionName.Add (Language.listId ["id5814"]);
			_TasksForCompetitionName.Add (Language.listId ["id5815"]);
			_TasksForCompetitionName.Add (Language.listId ["id5816"]);
			_TasksForCompetitionName.Add (Language.listId ["id5817"]);
			_TasksForCompetitionName.Add (Language.listId ["id5818"]);
			_TasksForCompetitionName.Add (Language.listId ["id5819"]);
			_TasksForCompetitionName.Add (Language.listId ["id5820"]);
			_TasksForCompetitionName.Add (Language.listId ["id5821"]);
			_TasksForCompetitionName.Add (Language.listId ["id5822"]);
			_TasksForCompetitionName.Add (Language.listId ["id5823"]);
			_TasksForCompetitionName.Add (Language.listId ["id5824"]);
			_TasksForCompetitionName.Add (Language.listId ["id5825"]);
			_TasksForCompetitionName.Add (Language.listId ["id5826"]);
			_TasksForCompetitionName.Add (Language.listId ["id5827"]);
			_TasksForCompetitionName.Add (Language.listId ["id5828"]);
			_TasksForCompetitionName.Add (Language.listId ["id5829"]);
			_TasksForCompetitionName.Add (Language.listId ["id5830"]);
			_TasksForCompetitionName.Add (Language.listId ["id5831"]);
			_TasksForCompetitionName.Add (Language.listId ["id5832"]);
			return _TasksForCompetitionName;
		}
	}
}
