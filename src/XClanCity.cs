/*
 * Supplies display texts, each read from the shared Language.listId table under a fixed key of the
 * form "id" plus digits. The plain string properties repeat that lookup on every read and store
 * nothing, so they always reflect what the table holds at the moment of the call. The seven
 * JSONArray properties instead build an ordered list of texts on their first read, keep it in a
 * matching private field and return that same instance afterwards. No call order is needed between
 * members, but each array keeps the table's texts as they stood when it was first read, while the
 * plain strings keep following the table.
 */
using SimpleJson;

public class XClanCity
{
	/// <summary>
	/// Cache behind ResearchType_Description; it stays null until that getter first runs, then
	/// holds the three-entry list for the life of this object.
	/// </summary>
	private JSONArray _ResearchType_Description;

	/// <summary>
	/// Cache behind Research_Description, filled once with 75 texts by its getter; nothing in this
	/// class sets it back to null.
	/// </summary>
	private JSONArray _Research_Description;

	/// <summary>
	/// Cache behind Research_Name, 75 texts once built, the same length as the research description
	/// and bonus caches.
	/// </summary>
	private JSONArray _Research_Name;

	/// <summary>
	/// Cache behind Building_Description, nine texts once built.
	/// </summary>
	private JSONArray _Building_Description;

	/// <summary>
	/// Cache behind BonusesFromResearches, 75 texts once built.
	/// </summary>
	private JSONArray _BonusesFromResearches;

	/// <summary>
	/// Cache behind Building_Name, nine texts once built, matching the other two building lists in
	/// length.
	/// </summary>
	private JSONArray _Building_Name;

	/// <summary>
	/// Cache behind Building_ShortDescription, nine texts once built; like the other six caches it
	/// is private and written only by its own getter.
	/// </summary>
	private JSONArray _Building_ShortDescription;

	/// <summary>
	/// Each expression-bodied property like this one indexes Language.listId afresh on every
	/// access, so no value is held here; what a missing key yields or throws is decided by that
	/// table, not by this class.
	/// </summary>
	public string TakedFromAlliance => Language.listId["id12923"];

	public string EnterNewCityName => Language.listId["id12852"];

	/// <summary>
	/// Scrolls here and Scroll further down read unrelated keys, id12936 and id12878, so the two
	/// texts are fetched independently.
	/// </summary>
	public string Scrolls => Language.listId["id12936"];

	public string ClanCityDescription => Language.listId["id12850"];

	public string ConstructionTime => Language.listId["id13263"];

	public string UpgradeStorageCanSentMoreResources => Language.listId["id13036"];

	public string Toriarses => Language.listId["id12935"];

	public string BuildingDone => Language.listId["id12845"];

	public string DescriptionClanCity => Language.listId["id13206"];

	public string NoCloseWithOtherCity => Language.listId["id12953"];

	/// <summary>
	/// BuildReason_p1, BuildReason_p2 and BuildReason_p3 read three consecutive keys, id12900 to
	/// id12902, but are exposed separately; this class never joins them into one text.
	/// </summary>
	public string BuildReason_p1 => Language.listId["id12900"];

	public string TimeConstruct => Language.listId["id12959"];

	public string YouCanSentResources => Language.listId["id12949"];

	public string TransformationSpeed => Language.listId["id13312"];

	public string AreYouSureToDestroyClanCity => Language.listId["id13037"];

	public string YouCanDestroyCity => Language.listId["id12908"];

	public string TakedFromClansmen => Language.listId["id12916"];

	public string ResourcesCannotSentBecauseChiefAnotherKingdom => Language.listId["id13264"];

	public string UpgradeTime => Language.listId["id13262"];

	public string InFutureYouCanUpgradeThisBuilding => Language.listId["id12905"];

	public string YouMustBuildMarket_label => Language.listId["id13117"];

	public string MustChooseChiefOrMasters => Language.listId["id12956"];

	public string SendingImpossibleYouInAnotherKingdom => Language.listId["id13317"];

	public string ForConstruction => Language.listId["id13125"];

	public string TakedResorces => Language.listId["id12915"];

	public string ClanCityInfo => Language.listId["id12881"];

	public string PlaceForConstruct => Language.listId["id12957"];

	public string StatisticsParam => Language.listId["id12922"];

	public string AllPowerCity => Language.listId["id12937"];

	public string ClanProgressesTabDisplayMilitary => Language.listId["id13119"];

	public string CongratsWithCity => Language.listId["id12846"];

	public string YouNotEnoughFullPower => Language.listId["id13030"];

	public string AddRes_btn => Language.listId["id13116"];

	public string StrongholdContributionRate => Language.listId["id13308"];

	public string CanSentScrollsJarlNotChief => Language.listId["id13031"];

	public string ConditionAreComplete => Language.listId["id13035"];

	public string SpentOnResearchesParam => Language.listId["id12930"];

	public string SpentParam => Language.listId["id12926"];

	public string MaximumResourceReceived => Language.listId["id13313"];

	public string RecycledNotStarted_Sklad => Language.listId["id12948"];

	public string NumberResourcesSentStronghold => Language.listId["id13307"];

	public string ViewBonuses => Language.listId["id13324"];

	public string ConditionNotComplete => Language.listId["id13034"];

	public string PowerCity => Language.listId["id12952"];

	/// <summary>
	/// Drinks and Drink below read different keys, id12931 and id12910; each similarly named pair,
	/// such as Steel and Steels or Plate and Plates, likewise reads two separate keys.
	/// </summary>
	public string Drinks => Language.listId["id12931"];

	public string Less_label => Language.listId["id12940"];

	public string Toriars => Language.listId["id12914"];

	public string Plates => Language.listId["id12934"];

	public string SpentResources => Language.listId["id12918"];

	public string NotEnoughScrolls => Language.listId["id13347"];

	public string OnlyClanChiefHasRightDestroyStronghold => Language.listId["id13325"];

	public string ConstructionSpeedStronghold => Language.listId["id13310"];

	public string ContributionToResourceStorage => Language.listId["id13342"];

	public string SpentOnConstructParam => Language.listId["id12927"];

	public string Drink => Language.listId["id12910"];

	public string YouCanGetMoreScrollsFollowingWays => Language.listId["id13348"];

	public string More_label => Language.listId["id13216"];

	public string CityNotConstructed => Language.listId["id12961"];

	public string ClanPower => Language.listId["id12877"];

	public string ChangeCityNameItem => Language.listId["id13214"];

	public string KnowledgeLearningSpeedStronghold => Language.listId["id13311"];

	public string ForKnowledgeLearning => Language.listId["id13126"];

	public string ClanCityProgressesWillDisplayBonuses => Language.listId["id13340"];

	public string BuildingNotConstructedYet => Language.listId["id13177"];

	public string Recycled => Language.listId["id12939"];

	public string PlaceOnMapCondition => Language.listId["id12955"];

	public string StrongholdProcessPanel => Language.listId["id13334"];

	public string SlowAndLess => Language.listId["id12941"];

	public string Broose => Language.listId["id12911"];

	public string CityOld => Language.listId["id12907"];

	public string BonusesNotReceivedYet => Language.listId["id13341"];

	public string CancelBuildClanCity => Language.listId["id13029"];

	public string AbilityBuildingAfterbuildEnding => Language.listId["id13038"];

	public string BuildClanCity => Language.listId["id12875"];

	public string ResourceTransformationProcessInProgress => Language.listId["id13187"];

	public string OnlyChiefEldersCanUpgradeKnowledge => Language.listId["id13176"];

	public string SpentOnPalace => Language.listId["id12919"];

	public string FastAndMore => Language.listId["id12942"];

	public string ConditionForBuildClanCity => Language.listId["id12876"];

	public string Recycle => Language.listId["id12943"];

	public string SpentOnResearches => Language.listId["id12921"];

	public string MyCity => Language.listId["id12951"];

	public string BuildReason_p3 => Language.listId["id12902"];

	public string ResourcesInChiefStock => Language.listId["id12958"];

	public string NotEnoughResourcesToConstructInClanCity => Language.listId["id13343"];

	public string ClanCityCanBeDestroyedOnlyChief => Language.listId["id13033"];

	public string Scroll => Language.listId["id12878"];

	public string Build => Language.listId["id12848"];

	public string ContributionConvoySpeed => Language.listId["id13309"];

	public string DestroyCity_btn => Language.listId["id12909"];

	public string RecycledNotStarted => Language.listId["id12944"];

	public string TakedOnPalaceParam => Language.listId["id12929"];

	public string PurchaseClanStoreFoyaltyPoints => Language.listId["id13349"];

	public string ClanCitadel => Language.listId["id12843"];

	public string SpentOnConstruct => Language.listId["id12920"];

	public string CityLevel => Language.listId["id12906"];

	public string BuildOrUpgradeAlreadyBegin => Language.listId["id13032"];

	public string HistoryContributionsNoContributions_Text => Language.listId["id13316"];

	/// <summary>
	/// BuildReason_p2 sits between p1 and p3 in key order but is declared after p3; declaration
	/// order has no effect here, only the key decides the text.
	/// </summary>
	public string BuildReason_p2 => Language.listId["id12901"];

	public string CityPower => Language.listId["id12938"];

	public string InYards => Language.listId["id13124"];

	public string TakedOnPalace => Language.listId["id12917"];

	public string GoingProcessBuildingCity => Language.listId["id12844"];

	public string ChiefCanBuildCity => Language.listId["id12847"];

	public string ClanWhoseTownsLocatedOnValley => Language.listId["id13118"];

	public string NoForestPlace => Language.listId["id12954"];

	public string RecycledResources => Language.listId["id12947"];

	public string TakedOnLastWeek => Language.listId["id12924"];

	public string ValleyOfAses => Language.listId["id12903"];

	public string TakedOnThisWeek => Language.listId["id12925"];

	public string HistoryContributionsNoContributions => Language.listId["id13315"];

	public string FromClansmen => Language.listId["id13123"];

	public string ChangeCityName_Caption => Language.listId["id12851"];

	public string ReasonConstruct => Language.listId["id12960"];

	public string SpentOnRecycledParam => Language.listId["id12928"];

	public string Steel => Language.listId["id12912"];

	public string PaidHistory => Language.listId["id12950"];

	public string BuildNotComplete => Language.listId["id13213"];

	public string ClanStrongholdConstructionTime => Language.listId["id13215"];

	public string Steels => Language.listId["id12933"];

	public string Plate => Language.listId["id12913"];

	public string FindInBankOffers => Language.listId["id13350"];

	public string Brooses => Language.listId["id12932"];

	/// <summary>
	/// Last of the plain string lookups; like all of them it has only a getter, so callers cannot
	/// replace these texts through this class.
	/// </summary>
	public string OnlyChiefAndSubchiefCanBuild => Language.listId["id12904"];

	/// <summary>
	/// Lazily built list of three texts from keys id13120 to id13122, in that order; index 0
	/// returns the id13120 text and index 2 the id13122 text.
	/// </summary>
	public JSONArray ResearchType_Description
	{
		get
		{
			// Both sides are cast to JSONNode, so the test uses whatever equality JSONNode defines
			// rather than a plain JSONArray reference comparison; once the field holds the built
			// array, this branch returns it on every later read without touching Language.listId.
			if ((JSONNode)_ResearchType_Description != (JSONNode)null)
			{
				return _ResearchType_Description;
			}
			// The field is assigned before the entries are added, so if a lookup below throws, the
			// field already holds a shorter array and the next read returns that array as it
			// stands instead of rebuilding it.
			_ResearchType_Description = new JSONArray();
			// Entries are appended in the order of these Add calls, so an entry's position comes
			// from that order, not from a number parsed out of the key.
			_ResearchType_Description.Add(Language.listId["id13120"]);
			_ResearchType_Description.Add(Language.listId["id13121"]);
			_ResearchType_Description.Add(Language.listId["id13122"]);
			// Returns the cached instance itself; a caller that adds to or changes it alters what
			// every later read of this property sees.
			return _ResearchType_Description;
		}
	}

	/// <summary>
	/// Lazily built list of 75 texts, the same length as Research_Name and BonusesFromResearches,
	/// so any index from 0 to 74 is in range for all three.
	/// </summary>
	public JSONArray Research_Description
	{
		get
		{
			if ((JSONNode)_Research_Description != (JSONNode)null)
			{
				return _Research_Description;
			}
			// Built in one pass on the first read; the null test and early return above guard
			// every later read.
			_Research_Description = new JSONArray();
			// Positions 0 to 37 come from the unbroken run id13078 to id13115, which is 38
			// entries.
			_Research_Description.Add(Language.listId["id13078"]);
			_Research_Description.Add(Language.listId["id13079"]);
			_Research_Description.Add(Language.listId["id13080"]);
			_Research_Description.Add(Language.listId["id13081"]);
			_Research_Description.Add(Language.listId["id13082"]);
			_Research_Description.Add(Language.listId["id13083"]);
			_Research_Description.Add(Language.listId["id13084"]);
			_Research_Description.Add(Language.listId["id13085"]);
			_Research_Description.Add(Language.listId["id13086"]);
			_Research_Description.Add(Language.listId["id13087"]);
			_Research_Description.Add(Language.listId["id13088"]);
			_Research_Description.Add(Language.listId["id13089"]);
			_Research_Description.Add(Language.listId["id13090"]);
			_Research_Description.Add(Language.listId["id13091"]);
			_Research_Description.Add(Language.listId["id13092"]);
			_Research_Description.Add(Language.listId["id13093"]);
			_Research_Description.Add(Language.listId["id13094"]);
			_Research_Description.Add(Language.listId["id13095"]);
			_Research_Description.Add(Language.listId["id13096"]);
			_Research_Description.Add(Language.listId["id13097"]);
			_Research_Description.Add(Language.listId["id13098"]);
			_Research_Description.Add(Language.listId["id13099"]);
			_Research_Description.Add(Language.listId["id13100"]);
			_Research_Description.Add(Language.listId["id13101"]);
			_Research_Description.Add(Language.listId["id13102"]);
			_Research_Description.Add(Language.listId["id13103"]);
			_Research_Description.Add(Language.listId["id13104"]);
			_Research_Description.Add(Language.listId["id13105"]);
			_Research_Description.Add(Language.listId["id13106"]);
			_Research_Description.Add(Language.listId["id13107"]);
			_Research_Description.Add(Language.listId["id13108"]);
			_Research_Description.Add(Language.listId["id13109"]);
			_Research_Description.Add(Language.listId["id13110"]);
			_Research_Description.Add(Language.listId["id13111"]);
			_Research_Description.Add(Language.listId["id13112"]);
			_Research_Description.Add(Language.listId["id13113"]);
			_Research_Description.Add(Language.listId["id13114"]);
			_Research_Description.Add(Language.listId["id13115"]);
			// The keys jump here: position 37 holds id13115 and position 38 holds id13491, and
			// this second run continues to id13527 at position 74, adding 37 more entries.
			_Research_Description.Add(Language.listId["id13491"]);
			_Research_Description.Add(Language.listId["id13492"]);
			_Research_Description.Add(Language.listId["id13493"]);
			_Research_Description.Add(Language.listId["id13494"]);
			_Research_Description.Add(Language.listId["id13495"]);
			_Research_Description.Add(Language.listId["id13496"]);
			_Research_Description.Add(Language.listId["id13497"]);
			_Research_Description.Add(Language.listId["id13498"]);
			_Research_Description.Add(Language.listId["id13499"]);
			_Research_Description.Add(Language.listId["id13500"]);
			_Research_Description.Add(Language.listId["id13501"]);
			_Research_Description.Add(Language.listId["id13502"]);
			_Research_Description.Add(Language.listId["id13503"]);
			_Research_Description.Add(Language.listId["id13504"]);
			_Research_Description.Add(Language.listId["id13505"]);
			_Research_Description.Add(Language.listId["id13506"]);
			_Research_Description.Add(Language.listId["id13507"]);
			_Research_Description.Add(Language.listId["id13508"]);
			_Research_Description.Add(Language.listId["id13509"]);
			_Research_Description.Add(Language.listId["id13510"]);
			_Research_Description.Add(Language.listId["id13511"]);
			_Research_Description.Add(Language.listId["id13512"]);
			_Research_Description.Add(Language.listId["id13513"]);
			_Research_Description.Add(Language.listId["id13514"]);
			_Research_Description.Add(Language.listId["id13515"]);
			_Research_Description.Add(Language.listId["id13516"]);
			_Research_Description.Add(Language.listId["id13517"]);
			_Research_Description.Add(Language.listId["id13518"]);
			_Research_Description.Add(Language.listId["id13519"]);
			_Research_Description.Add(Language.listId["id13520"]);
			_Research_Description.Add(Language.listId["id13521"]);
			_Research_Description.Add(Language.listId["id13522"]);
			_Research_Description.Add(Language.listId["id13523"]);
			_Research_Description.Add(Language.listId["id13524"]);
			_Research_Description.Add(Language.listId["id13525"]);
			_Research_Description.Add(Language.listId["id13526"]);
			_Research_Description.Add(Language.listId["id13527"]);
			// Returns all 75 entries; reads with an index of 75 or more go past the end, and how
			// that is handled is up to JSONArray, since this getter checks no index.
			return _Research_Description;
		}
	}

	/// <summary>
	/// Lazily built list of 75 texts from keys id13040 to id13077 and then id13454 to id13490.
	/// </summary>
	public JSONArray Research_Name
	{
		get
		{
			if ((JSONNode)_Research_Name != (JSONNode)null)
			{
				return _Research_Name;
			}
			// First read only: the array is created and stored before it is filled, in the same
			// order as in the other getters.
			_Research_Name = new JSONArray();
			_Research_Name.Add(Language.listId["id13040"]);
			_Research_Name.Add(Language.listId["id13041"]);
			_Research_Name.Add(Language.listId["id13042"]);
			_Research_Name.Add(Language.listId["id13043"]);
			_Research_Name.Add(Language.listId["id13044"]);
			_Research_Name.Add(Language.listId["id13045"]);
			_Research_Name.Add(Language.listId["id13046"]);
			_Research_Name.Add(Language.listId["id13047"]);
			_Research_Name.Add(Language.listId["id13048"]);
			_Research_Name.Add(Language.listId["id13049"]);
			_Research_Name.Add(Language.listId["id13050"]);
			_Research_Name.Add(Language.listId["id13051"]);
			_Research_Name.Add(Language.listId["id13052"]);
			_Research_Name.Add(Language.listId["id13053"]);
			_Research_Name.Add(Language.listId["id13054"]);
			_Research_Name.Add(Language.listId["id13055"]);
			_Research_Name.Add(Language.listId["id13056"]);
			_Research_Name.Add(Language.listId["id13057"]);
			_Research_Name.Add(Language.listId["id13058"]);
			_Research_Name.Add(Language.listId["id13059"]);
			_Research_Name.Add(Language.listId["id13060"]);
			_Research_Name.Add(Language.listId["id13061"]);
			_Research_Name.Add(Language.listId["id13062"]);
			_Research_Name.Add(Language.listId["id13063"]);
			_Research_Name.Add(Language.listId["id13064"]);
			_Research_Name.Add(Language.listId["id13065"]);
			_Research_Name.Add(Language.listId["id13066"]);
			_Research_Name.Add(Language.listId["id13067"]);
			_Research_Name.Add(Language.listId["id13068"]);
			_Research_Name.Add(Language.listId["id13069"]);
			_Research_Name.Add(Language.listId["id13070"]);
			_Research_Name.Add(Language.listId["id13071"]);
			_Research_Name.Add(Language.listId["id13072"]);
			_Research_Name.Add(Language.listId["id13073"]);
			_Research_Name.Add(Language.listId["id13074"]);
			_Research_Name.Add(Language.listId["id13075"]);
			_Research_Name.Add(Language.listId["id13076"]);
			_Research_Name.Add(Language.listId["id13077"]);
			// The key run changes here: position 37 is id13077 and position 38 is id13454, and
			// this second run of 37 ends at id13490, position 74.
			_Research_Name.Add(Language.listId["id13454"]);
			_Research_Name.Add(Language.listId["id13455"]);
			_Research_Name.Add(Language.listId["id13456"]);
			_Research_Name.Add(Language.listId["id13457"]);
			_Research_Name.Add(Language.listId["id13458"]);
			_Research_Name.Add(Language.listId["id13459"]);
			_Research_Name.Add(Language.listId["id13460"]);
			_Research_Name.Add(Language.listId["id13461"]);
			_Research_Name.Add(Language.listId["id13462"]);
			_Research_Name.Add(Language.listId["id13463"]);
			_Research_Name.Add(Language.listId["id13464"]);
			_Research_Name.Add(Language.listId["id13465"]);
			_Research_Name.Add(Language.listId["id13466"]);
			_Research_Name.Add(Language.listId["id13467"]);
			_Research_Name.Add(Language.listId["id13468"]);
			_Research_Name.Add(Language.listId["id13469"]);
			_Research_Name.Add(Language.listId["id13470"]);
			_Research_Name.Add(Language.listId["id13471"]);
			_Research_Name.Add(Language.listId["id13472"]);
			_Research_Name.Add(Language.listId["id13473"]);
			_Research_Name.Add(Language.listId["id13474"]);
			_Research_Name.Add(Language.listId["id13475"]);
			_Research_Name.Add(Language.listId["id13476"]);
			_Research_Name.Add(Language.listId["id13477"]);
			_Research_Name.Add(Language.listId["id13478"]);
			_Research_Name.Add(Language.listId["id13479"]);
			_Research_Name.Add(Language.listId["id13480"]);
			_Research_Name.Add(Language.listId["id13481"]);
			_Research_Name.Add(Language.listId["id13482"]);
			_Research_Name.Add(Language.listId["id13483"]);
			_Research_Name.Add(Language.listId["id13484"]);
			_Research_Name.Add(Language.listId["id13485"]);
			_Research_Name.Add(Language.listId["id13486"]);
			_Research_Name.Add(Language.listId["id13487"]);
			_Research_Name.Add(Language.listId["id13488"]);
			_Research_Name.Add(Language.listId["id13489"]);
			_Research_Name.Add(Language.listId["id13490"]);
			// Worked check: 38 keys in the first run plus 37 in the second give 75, equal to the
			// length of Research_Description.
			return _Research_Name;
		}
	}

	/// <summary>
	/// Lazily built list of nine texts from keys id12891 to id12899 with no gaps, so index i reads
	/// key 12891 plus i; index 4, for example, reads id12895.
	/// </summary>
	public JSONArray Building_Description
	{
		get
		{
			if ((JSONNode)_Building_Description != (JSONNode)null)
			{
				return _Building_Description;
			}
			// Created and cached on the first read only, after which the early return above serves
			// every read.
			_Building_Description = new JSONArray();
			_Building_Description.Add(Language.listId["id12891"]);
			_Building_Description.Add(Language.listId["id12892"]);
			_Building_Description.Add(Language.listId["id12893"]);
			_Building_Description.Add(Language.listId["id12894"]);
			_Building_Description.Add(Language.listId["id12895"]);
			_Building_Description.Add(Language.listId["id12896"]);
			_Building_Description.Add(Language.listId["id12897"]);
			_Building_Description.Add(Language.listId["id12898"]);
			_Building_Description.Add(Language.listId["id12899"]);
			// Nine entries at indices 0 to 8, the same count as Building_Name and
			// Building_ShortDescription.
			return _Building_Description;
		}
	}

	/// <summary>
	/// Lazily built list of 75 texts from keys id13267 to id13304 and then id13528 to id13564.
	/// </summary>
	public JSONArray BonusesFromResearches
	{
		get
		{
			if ((JSONNode)_BonusesFromResearches != (JSONNode)null)
			{
				return _BonusesFromResearches;
			}
			// Stored before it is filled, like the other caches, so this work runs only while the
			// field is still null.
			_BonusesFromResearches = new JSONArray();
			_BonusesFromResearches.Add(Language.listId["id13267"]);
			_BonusesFromResearches.Add(Language.listId["id13268"]);
			_BonusesFromResearches.Add(Language.listId["id13269"]);
			_BonusesFromResearches.Add(Language.listId["id13270"]);
			_BonusesFromResearches.Add(Language.listId["id13271"]);
			_BonusesFromResearches.Add(Language.listId["id13272"]);
			_BonusesFromResearches.Add(Language.listId["id13273"]);
			_BonusesFromResearches.Add(Language.listId["id13274"]);
			_BonusesFromResearches.Add(Language.listId["id13275"]);
			_BonusesFromResearches.Add(Language.listId["id13276"]);
			_BonusesFromResearches.Add(Language.listId["id13277"]);
			_BonusesFromResearches.Add(Language.listId["id13278"]);
			_BonusesFromResearches.Add(Language.listId["id13279"]);
			_BonusesFromResearches.Add(Language.listId["id13280"]);
			_BonusesFromResearches.Add(Language.listId["id13281"]);
			_BonusesFromResearches.Add(Language.listId["id13282"]);
			_BonusesFromResearches.Add(Language.listId["id13283"]);
			_BonusesFromResearches.Add(Language.listId["id13284"]);
			_BonusesFromResearches.Add(Language.listId["id13285"]);
			_BonusesFromResearches.Add(Language.listId["id13286"]);
			_BonusesFromResearches.Add(Language.listId["id13287"]);
			_BonusesFromResearches.Add(Language.listId["id13288"]);
			_BonusesFromResearches.Add(Language.listId["id13289"]);
			_BonusesFromResearches.Add(Language.listId["id13290"]);
			_BonusesFromResearches.Add(Language.listId["id13291"]);
			_BonusesFromResearches.Add(Language.listId["id13292"]);
			_BonusesFromResearches.Add(Language.listId["id13293"]);
			_BonusesFromResearches.Add(Language.listId["id13294"]);
			_BonusesFromResearches.Add(Language.listId["id13295"]);
			_BonusesFromResearches.Add(Language.listId["id13296"]);
			_BonusesFromResearches.Add(Language.listId["id13297"]);
			_BonusesFromResearches.Add(Language.listId["id13298"]);
			_BonusesFromResearches.Add(Language.listId["id13299"]);
			_BonusesFromResearches.Add(Language.listId["id13300"]);
			_BonusesFromResearches.Add(Language.listId["id13301"]);
			_BonusesFromResearches.Add(Language.listId["id13302"]);
			_BonusesFromResearches.Add(Language.listId["id13303"]);
			_BonusesFromResearches.Add(Language.listId["id13304"]);
			// The key run changes here: position 37 is id13304 and position 38 is id13528, and
			// this second run of 37 ends at id13564, position 74.
			_BonusesFromResearches.Add(Language.listId["id13528"]);
			_BonusesFromResearches.Add(Language.listId["id13529"]);
			_BonusesFromResearches.Add(Language.listId["id13530"]);
			_BonusesFromResearches.Add(Language.listId["id13531"]);
			_BonusesFromResearches.Add(Language.listId["id13532"]);
			_BonusesFromResearches.Add(Language.listId["id13533"]);
			_BonusesFromResearches.Add(Language.listId["id13534"]);
			_BonusesFromResearches.Add(Language.listId["id13535"]);
			_BonusesFromResearches.Add(Language.listId["id13536"]);
			_BonusesFromResearches.Add(Language.listId["id13537"]);
			_BonusesFromResearches.Add(Language.listId["id13538"]);
			_BonusesFromResearches.Add(Language.listId["id13539"]);
			_BonusesFromResearches.Add(Language.listId["id13540"]);
			_BonusesFromResearches.Add(Language.listId["id13541"]);
			_BonusesFromResearches.Add(Language.listId["id13542"]);
			_BonusesFromResearches.Add(Language.listId["id13543"]);
			_BonusesFromResearches.Add(Language.listId["id13544"]);
			_BonusesFromResearches.Add(Language.listId["id13545"]);
			_BonusesFromResearches.Add(Language.listId["id13546"]);
			_BonusesFromResearches.Add(Language.listId["id13547"]);
			_BonusesFromResearches.Add(Language.listId["id13548"]);
			_BonusesFromResearches.Add(Language.listId["id13549"]);
			_BonusesFromResearches.Add(Language.listId["id13550"]);
			_BonusesFromResearches.Add(Language.listId["id13551"]);
			_BonusesFromResearches.Add(Language.listId["id13552"]);
			_BonusesFromResearches.Add(Language.listId["id13553"]);
			_BonusesFromResearches.Add(Language.listId["id13554"]);
			_BonusesFromResearches.Add(Language.listId["id13555"]);
			_BonusesFromResearches.Add(Language.listId["id13556"]);
			_BonusesFromResearches.Add(Language.listId["id13557"]);
			_BonusesFromResearches.Add(Language.listId["id13558"]);
			_BonusesFromResearches.Add(Language.listId["id13559"]);
			_BonusesFromResearches.Add(Language.listId["id13560"]);
			_BonusesFromResearches.Add(Language.listId["id13561"]);
			_BonusesFromResearches.Add(Language.listId["id13562"]);
			_BonusesFromResearches.Add(Language.listId["id13563"]);
			_BonusesFromResearches.Add(Language.listId["id13564"]);
			// The same instance is returned on every later read, so its 75 texts stay as they were
			// at first access even if Language.listId changes afterwards.
			return _BonusesFromResearches;
		}
	}

	/// <summary>
	/// Lazily built list of nine texts from keys id12882 to id12890; index i reads key 12882 plus
	/// i, so index 0 is id12882 and index 8 is id12890.
	/// </summary>
	public JSONArray Building_Name
	{
		get
		{
			if ((JSONNode)_Building_Name != (JSONNode)null)
			{
				return _Building_Name;
			}
			// Built on the first read only and then shared by all later reads of this property.
			_Building_Name = new JSONArray();
			_Building_Name.Add(Language.listId["id12882"]);
			_Building_Name.Add(Language.listId["id12883"]);
			_Building_Name.Add(Language.listId["id12884"]);
			_Building_Name.Add(Language.listId["id12885"]);
			_Building_Name.Add(Language.listId["id12886"]);
			_Building_Name.Add(Language.listId["id12887"]);
			_Building_Name.Add(Language.listId["id12888"]);
			_Building_Name.Add(Language.listId["id12889"]);
			_Building_Name.Add(Language.listId["id12890"]);
			return _Building_Name;
		}
	}

	/// <summary>
	/// Lazily built list of nine texts from keys id12964 to id12972; index 2, for example, reads
	/// id12966.
	/// </summary>
	public JSONArray Building_ShortDescription
	{
		get
		{
			if ((JSONNode)_Building_ShortDescription != (JSONNode)null)
			{
				return _Building_ShortDescription;
			}
			// This key range is separate from the Building_Name and Building_Description ranges,
			// but its count of nine matches both, so any index from 0 to 8 fits all three building
			// lists.
			_Building_ShortDescription = new JSONArray();
			_Building_ShortDescription.Add(Language.listId["id12964"]);
			_Building_ShortDescription.Add(Language.listId["id12965"]);
			_Building_ShortDescription.Add(Language.listId["id12966"]);
			_Building_ShortDescription.Add(Language.listId["id12967"]);
			_Building_ShortDescription.Add(Language.listId["id12968"]);
			_Building_ShortDescription.Add(Language.listId["id12969"]);
			_Building_ShortDescription.Add(Language.listId["id12970"]);
			_Building_ShortDescription.Add(Language.listId["id12971"]);
			_Building_ShortDescription.Add(Language.listId["id12972"]);
			// As with the other arrays, the cached instance is returned, and its contents do not
			// change when the table changes later.
			return _Building_ShortDescription;
		}
	}
}
