/*
 * Supplies localized interface text for several screens by looking up string keys in
 * Language.listId. The plain string properties are expression-bodied, so each read repeats the
 * lookup and returns whatever the table holds at that moment. The list properties work
 * differently. Each builds a JSONArray on its first read, appends the looked-up texts in a fixed
 * order, caches the array in a private field, and returns that same instance on every later read.
 * Callers therefore pick entries by position, and the list texts stay as they were when first
 * read. Language.listId should be filled before any list property is first read, because a cached
 * array is never rebuilt in this code.
 */
using SimpleJson;

/// <summary>
/// Holds three lists of 21 entries each, appended in the same per-position order, so every index
/// from 0 to 20 is valid in all three.
/// </summary>
public class XBuildings
{
	/// <summary>
	/// Stays null until Name is first read. After that it holds the cached array, and nothing in
	/// this class clears it.
	/// </summary>
	private JSONArray _Name;
	private JSONArray _Description_short;
	private JSONArray _Description_full;
	/// <summary>
	/// The null check means the 21 lookups run only on the first read. Later reads return the same
	/// array object, so any Add or change a caller makes to it is seen by every other caller.
	/// </summary>
	public JSONArray Name
	{
		get
		{
			if (_Name != null)
			{
				return _Name;
			}
			// The order of these Add calls fixes each text's index. Inserting or removing a line
			// shifts every later index and breaks the match with the other two lists.
			_Name = new JSONArray();
			_Name.Add(Language.listId["id54"]);
			_Name.Add(Language.listId["id55"]);
			_Name.Add(Language.listId["id56"]);
			_Name.Add(Language.listId["id57"]);
			_Name.Add(Language.listId["id58"]);
			_Name.Add(Language.listId["id59"]);
			_Name.Add(Language.listId["id60"]);
			_Name.Add(Language.listId["id61"]);
			_Name.Add(Language.listId["id62"]);
			_Name.Add(Language.listId["id63"]);
			_Name.Add(Language.listId["id64"]);
			_Name.Add(Language.listId["id65"]);
			_Name.Add(Language.listId["id66"]);
			_Name.Add(Language.listId["id67"]);
			_Name.Add(Language.listId["id68"]);
			_Name.Add(Language.listId["id69"]);
			_Name.Add(Language.listId["id70"]);
			_Name.Add(Language.listId["id71"]);
			// The key run id54 to id71 ends at index 17. Index 18 is the id2242 text, 19 is id6223
			// and 20 is id8211, so the keys are not one contiguous range.
			_Name.Add(Language.listId["id2242"]);
			_Name.Add(Language.listId["id6223"]);
			_Name.Add(Language.listId["id8211"]);
			return _Name;
		}
	}

	/// <summary>
	/// Uses the same lazy, cached pattern as Name: id874 to id891 fill indices 0 to 17.
	/// </summary>
	public JSONArray Description_short
	{
		get
		{
			if (_Description_short != null)
			{
				return _Description_short;
			}
			_Description_short = new JSONArray();
			_Description_short.Add(Language.listId["id874"]);
			_Description_short.Add(Language.listId["id875"]);
			_Description_short.Add(Language.listId["id876"]);
			_Description_short.Add(Language.listId["id877"]);
			_Description_short.Add(Language.listId["id878"]);
			_Description_short.Add(Language.listId["id879"]);
			_Description_short.Add(Language.listId["id880"]);
			_Description_short.Add(Language.listId["id881"]);
			_Description_short.Add(Language.listId["id882"]);
			_Description_short.Add(Language.listId["id883"]);
			_Description_short.Add(Language.listId["id884"]);
			_Description_short.Add(Language.listId["id885"]);
			_Description_short.Add(Language.listId["id886"]);
			_Description_short.Add(Language.listId["id887"]);
			_Description_short.Add(Language.listId["id888"]);
			_Description_short.Add(Language.listId["id889"]);
			_Description_short.Add(Language.listId["id890"]);
			_Description_short.Add(Language.listId["id891"]);
			// Indices 18 to 20 come from id2262, id6261 and id8210. This keeps the list at 21
			// entries, like Name.
			_Description_short.Add(Language.listId["id2262"]);
			_Description_short.Add(Language.listId["id6261"]);
			_Description_short.Add(Language.listId["id8210"]);
			return _Description_short;
		}
	}

	/// <summary>
	/// Also built once and cached: id482 to id499 fill indices 0 to 17.
	/// </summary>
	public JSONArray Description_full
	{
		get
		{
			if (_Description_full != null)
			{
				return _Description_full;
			}
			_Description_full = new JSONArray();
			_Description_full.Add(Language.listId["id482"]);
			_Description_full.Add(Language.listId["id483"]);
			_Description_full.Add(Language.listId["id484"]);
			_Description_full.Add(Language.listId["id485"]);
			_Description_full.Add(Language.listId["id486"]);
			_Description_full.Add(Language.listId["id487"]);
			_Description_full.Add(Language.listId["id488"]);
			_Description_full.Add(Language.listId["id489"]);
			_Description_full.Add(Language.listId["id490"]);
			_Description_full.Add(Language.listId["id491"]);
			_Description_full.Add(Language.listId["id492"]);
			_Description_full.Add(Language.listId["id493"]);
			_Description_full.Add(Language.listId["id494"]);
			_Description_full.Add(Language.listId["id495"]);
			_Description_full.Add(Language.listId["id496"]);
			_Description_full.Add(Language.listId["id497"]);
			_Description_full.Add(Language.listId["id498"]);
			_Description_full.Add(Language.listId["id499"]);
			// Indices 18 to 20 come from id2261, id6262 and id8209, for 21 entries in total.
			_Description_full.Add(Language.listId["id2261"]);
			_Description_full.Add(Language.listId["id6262"]);
			_Description_full.Add(Language.listId["id8209"]);
			return _Description_full;
		}
	}
}
/// <summary>
/// None of these properties caches anything. Each read does a fresh lookup, so a change to the
/// table shows up on the next access.
/// </summary>
public class XAnotherAlliance_Information_Dialog
{
	/// <summary>
	/// The tab captions sit on id2186 to id2189. Tab_Info is id2186, Tab_Statistics id2187,
	/// Tab_ClanWall id2188 and Tab_ClanMembers id2189, although they are declared in a different
	/// order.
	/// </summary>
	public string Tab_ClanMembers => Language.listId["id2189"];

	public string Tab_Info => Language.listId["id2186"];

	public string PositionInRating => Language.listId["id2213"];

	public string StatisticsIsAbsent => Language.listId["id3460"];

	public string Power => Language.listId["id2209"];

	public string Tab_ClanWall => Language.listId["id2188"];

	public string Opened => Language.listId["id2214"];

	public string LanguageOfClan => Language.listId["id2212"];

	public string TypeOfClan => Language.listId["id2211"];

	public string AtThisMomentClanStatisticsIsAbsent => Language.listId["id3404"];

	public string Participants => Language.listId["id2210"];

	public string Tab_Statistics => Language.listId["id2187"];

	public string LeaderOfClan => Language.listId["id2208"];
}
/// <summary>
/// This class also does uncached lookups. Property order does not follow key order: Win_Name maps
/// to id2108, and NoMessagesOnWall reaches outside the id2108 to id2113 run to id11382.
/// </summary>
public class XAlliance_PlayerIn_MessageToAllClanParticipants_Screen
{
	public string Win_Name => Language.listId["id2108"];

	public string SendMessageToAllClanParticipants => Language.listId["id2109"];

	public string TextOfMessage => Language.listId["id2112"];

	public string Subject => Language.listId["id2111"];

	public string NoMessagesOnWall => Language.listId["id11382"];

	public string AllParticipantsOfClan => Language.listId["id2113"];

	public string ToWhom => Language.listId["id2110"];
}
/// <summary>
/// Four uncached lookups over keys id8205 to id8208, declared out of key order.
/// </summary>
public class XJewellery_MoreInformation
{
	public string YouCantUseStoneWhichTypeHigherThenEquipment => Language.listId["id8205"];

	public string ThisSlotOnlyForRunes => Language.listId["id8208"];

	public string ThisSlotOnlyForStones => Language.listId["id8207"];

	public string YouCantInlayFewStoneOneType => Language.listId["id8206"];
}
/// <summary>
/// Mixes uncached string properties with three cached lists.
/// </summary>
public class XRanking_Dialog
{
	/// <summary>
	/// Null until RatingType_Zero is first read. _Periods and _RatingType likewise stay null until
	/// their own property is read.
	/// </summary>
	private JSONArray _RatingType_Zero;

	private JSONArray _Periods;

	private JSONArray _RatingType;

	public string OtherRankings => Language.listId["id7547"];

	public string InThisSectionYouCanViewYourPositionInGlobalRankingsForInfluenceOffenseDefenseAndPlunder => Language.listId["id7545"];

	public string YourPositionInRankingsForSelectedPeriod => Language.listId["id7548"];

	public string Connected_Win_Name_RankingCategory => Language.listId["id7549"];

	public string Tab_Mine => Language.listId["id6384"];

	public string PositionOfClanInRankingDependsOnNumberOfInfluencePoints => Language.listId["id6386"];

	public string Tab_Jarls => Language.listId["id6382"];

	public string Connected_Win_Name_RankingPeriod => Language.listId["id7692"];

	public string ForRequestNNoClansFound => Language.listId["id7719"];

	public string Tab_Clans => Language.listId["id6383"];

	public string Kingdom => Language.listId["id6385"];

	public string MainRanking => Language.listId["id7546"];

	public string Win_Name => Language.listId["id6381"];

	/// <summary>
	/// Holds six entries, id7693 at index 0 through id7698 at index 5, built on first read. It has
	/// the same length as RatingType but uses a different key run, so the two lists are separate
	/// arrays.
	/// </summary>
	public JSONArray RatingType_Zero
	{
		get
		{
			if (_RatingType_Zero != null)
			{
				return _RatingType_Zero;
			}
			// The array is created and filled inside the getter. Once it is assigned to the field,
			// the early return above bypasses this block on every later read.
			_RatingType_Zero = new JSONArray();
			_RatingType_Zero.Add(Language.listId["id7693"]);
			_RatingType_Zero.Add(Language.listId["id7694"]);
			_RatingType_Zero.Add(Language.listId["id7695"]);
			_RatingType_Zero.Add(Language.listId["id7696"]);
			_RatingType_Zero.Add(Language.listId["id7697"]);
			_RatingType_Zero.Add(Language.listId["id7698"]);
			return _RatingType_Zero;
		}
	}

	/// <summary>
	/// Holds four entries, id7550 at index 0 through id7553 at index 3, so any index of 4 or more
	/// is past the end.
	/// </summary>
	public JSONArray Periods
	{
		get
		{
			if (_Periods != null)
			{
				return _Periods;
			}
			_Periods = new JSONArray();
			_Periods.Add(Language.listId["id7550"]);
			_Periods.Add(Language.listId["id7551"]);
			_Periods.Add(Language.listId["id7552"]);
			_Periods.Add(Language.listId["id7553"]);
			return _Periods;
		}
	}

	/// <summary>
	/// Holds six entries, id7554 at index 0 through id7559 at index 5.
	/// </summary>
	public JSONArray RatingType
	{
		get
		{
			if (_RatingType != null)
			{
				return _RatingType;
			}
			// These keys follow straight after the Periods run that ends at id7553, but this list
			// is filled and cached on its own.
			_RatingType = new JSONArray();
			_RatingType.Add(Language.listId["id7554"]);
			_RatingType.Add(Language.listId["id7555"]);
			_RatingType.Add(Language.listId["id7556"]);
			_RatingType.Add(Language.listId["id7557"]);
			_RatingType.Add(Language.listId["id7558"]);
			_RatingType.Add(Language.listId["id7559"]);
			return _RatingType;
		}
	}
}
/// <summary>
/// Eighteen uncached lookups. Nothing is stored, so each property read costs one table lookup.
/// </summary>
public class XCity_Dialog
{
	public string Training => Language.listId["id2018"];

	public string GoldAccount => Language.listId["id1079"];

	public string Improvement => Language.listId["id2337"];

	public string TrainingWarriors => Language.listId["id3138"];

	public string DemolishingBuilding => Language.listId["id3134"];

	public string Power => Language.listId["id1081"];

	public string OnslaughtStartsIn => Language.listId["id6292"];

	public string TroopReturns => Language.listId["id2371"];

	/// <summary>
	/// ConstructingStronghold and RecycledResources use id13345 and id13346, far from the other
	/// keys in this class.
	/// </summary>
	public string ConstructingStronghold => Language.listId["id13345"];

	public string FusingGems => Language.listId["id8257"];

	public string CreatingItem => Language.listId["id3135"];

	public string UpgradingBuilding => Language.listId["id3133"];

	public string RecycledResources => Language.listId["id13346"];

	public string ConstructingBuilding => Language.listId["id3132"];

	public string MarchIsPerformed => Language.listId["id2372"];

	public string RecoveringWarriors => Language.listId["id3136"];

	public string Construction => Language.listId["id2019"];

	public string UpgradingResearch => Language.listId["id3137"];
}
/// <summary>
/// Holds two lists of 114 entries each. Both are built from five key runs with the same sizes in
/// the same order: 34, 29, 12, 25 and 14.
/// </summary>
public class XResearches
{
	/// <summary>
	/// Null until Description_tech is first read. Afterwards it holds the 114-entry array that
	/// every caller shares.
	/// </summary>
	private JSONArray _Description_tech;

	private JSONArray _Name;

	/// <summary>
	/// Index layout: id233 to id266 at 0 to 33, id1246 to id1274 at 34 to 62, id6164 to id6175 at
	/// 63 to 74, id7768 to id7792 at 75 to 99, and id11835 to id11848 at 100 to 113.
	/// </summary>
	public JSONArray Description_tech
	{
		get
		{
			if (_Description_tech != null)
			{
				return _Description_tech;
			}
			// The order of these 114 Add calls is the index order that callers rely on. Adding or
			// removing a line here without doing the same in Name makes the two list lengths
			// differ.
			_Description_tech = new JSONArray();
			_Description_tech.Add(Language.listId["id233"]);
			_Description_tech.Add(Language.listId["id234"]);
			_Description_tech.Add(Language.listId["id235"]);
			_Description_tech.Add(Language.listId["id236"]);
			_Description_tech.Add(Language.listId["id237"]);
			_Description_tech.Add(Language.listId["id238"]);
			_Description_tech.Add(Language.listId["id239"]);
			_Description_tech.Add(Language.listId["id240"]);
			_Description_tech.Add(Language.listId["id241"]);
			_Description_tech.Add(Language.listId["id242"]);
			_Description_tech.Add(Language.listId["id243"]);
			_Description_tech.Add(Language.listId["id244"]);
			_Description_tech.Add(Language.listId["id245"]);
			_Description_tech.Add(Language.listId["id246"]);
			_Description_tech.Add(Language.listId["id247"]);
			_Description_tech.Add(Language.listId["id248"]);
			_Description_tech.Add(Language.listId["id249"]);
			_Description_tech.Add(Language.listId["id250"]);
			_Description_tech.Add(Language.listId["id251"]);
			_Description_tech.Add(Language.listId["id252"]);
			_Description_tech.Add(Language.listId["id253"]);
			_Description_tech.Add(Language.listId["id254"]);
			_Description_tech.Add(Language.listId["id255"]);
			_Description_tech.Add(Language.listId["id256"]);
			_Description_tech.Add(Language.listId["id257"]);
			_Description_tech.Add(Language.listId["id258"]);
			_Description_tech.Add(Language.listId["id259"]);
			_Description_tech.Add(Language.listId["id260"]);
			_Description_tech.Add(Language.listId["id261"]);
			_Description_tech.Add(Language.listId["id262"]);
			_Description_tech.Add(Language.listId["id263"]);
			_Description_tech.Add(Language.listId["id264"]);
			_Description_tech.Add(Language.listId["id265"]);
			_Description_tech.Add(Language.listId["id266"]);
			// The second run starts here at index 34, after the 34 entries from id233 to id266.
			_Description_tech.Add(Language.listId["id1246"]);
			_Description_tech.Add(Language.listId["id1247"]);
			_Description_tech.Add(Language.listId["id1248"]);
			_Description_tech.Add(Language.listId["id1249"]);
			_Description_tech.Add(Language.listId["id1250"]);
			_Description_tech.Add(Language.listId["id1251"]);
			_Description_tech.Add(Language.listId["id1252"]);
			_Description_tech.Add(Language.listId["id1253"]);
			_Description_tech.Add(Language.listId["id1254"]);
			_Description_tech.Add(Language.listId["id1255"]);
			_Description_tech.Add(Language.listId["id1256"]);
			_Description_tech.Add(Language.listId["id1257"]);
			_Description_tech.Add(Language.listId["id1258"]);
			_Description_tech.Add(Language.listId["id1259"]);
			_Description_tech.Add(Language.listId["id1260"]);
			_Description_tech.Add(Language.listId["id1261"]);
			_Description_tech.Add(Language.listId["id1262"]);
			_Description_tech.Add(Language.listId["id1263"]);
			_Description_tech.Add(Language.listId["id1264"]);
			_Description_tech.Add(Language.listId["id1265"]);
			_Description_tech.Add(Language.listId["id1266"]);
			_Description_tech.Add(Language.listId["id1267"]);
			_Description_tech.Add(Language.listId["id1268"]);
			_Description_tech.Add(Language.listId["id1269"]);
			_Description_tech.Add(Language.listId["id1270"]);
			_Description_tech.Add(Language.listId["id1271"]);
			_Description_tech.Add(Language.listId["id1272"]);
			_Description_tech.Add(Language.listId["id1273"]);
			_Description_tech.Add(Language.listId["id1274"]);
			// The third run starts here at index 63, after 29 entries from the second run.
			_Description_tech.Add(Language.listId["id6164"]);
			_Description_tech.Add(Language.listId["id6165"]);
			_Description_tech.Add(Language.listId["id6166"]);
			_Description_tech.Add(Language.listId["id6167"]);
			_Description_tech.Add(Language.listId["id6168"]);
			_Description_tech.Add(Language.listId["id6169"]);
			_Description_tech.Add(Language.listId["id6170"]);
			_Description_tech.Add(Language.listId["id6171"]);
			_Description_tech.Add(Language.listId["id6172"]);
			_Description_tech.Add(Language.listId["id6173"]);
			_Description_tech.Add(Language.listId["id6174"]);
			_Description_tech.Add(Language.listId["id6175"]);
			// The fourth run starts here at index 75, after 12 entries from the third run.
			_Description_tech.Add(Language.listId["id7768"]);
			_Description_tech.Add(Language.listId["id7769"]);
			_Description_tech.Add(Language.listId["id7770"]);
			_Description_tech.Add(Language.listId["id7771"]);
			_Description_tech.Add(Language.listId["id7772"]);
			_Description_tech.Add(Language.listId["id7773"]);
			_Description_tech.Add(Language.listId["id7774"]);
			_Description_tech.Add(Language.listId["id7775"]);
			_Description_tech.Add(Language.listId["id7776"]);
			_Description_tech.Add(Language.listId["id7777"]);
			_Description_tech.Add(Language.listId["id7778"]);
			_Description_tech.Add(Language.listId["id7779"]);
			_Description_tech.Add(Language.listId["id7780"]);
			_Description_tech.Add(Language.listId["id7781"]);
			_Description_tech.Add(Language.listId["id7782"]);
			_Description_tech.Add(Language.listId["id7783"]);
			_Description_tech.Add(Language.listId["id7784"]);
			_Description_tech.Add(Language.listId["id7785"]);
			_Description_tech.Add(Language.listId["id7786"]);
			_Description_tech.Add(Language.listId["id7787"]);
			_Description_tech.Add(Language.listId["id7788"]);
			_Description_tech.Add(Language.listId["id7789"]);
			_Description_tech.Add(Language.listId["id7790"]);
			_Description_tech.Add(Language.listId["id7791"]);
			_Description_tech.Add(Language.listId["id7792"]);
			// The last run starts here at index 100, after 25 entries from the fourth run. Its
			// final entry, id11848, lands at index 113.
			_Description_tech.Add(Language.listId["id11835"]);
			_Description_tech.Add(Language.listId["id11836"]);
			_Description_tech.Add(Language.listId["id11837"]);
			_Description_tech.Add(Language.listId["id11838"]);
			_Description_tech.Add(Language.listId["id11839"]);
			_Description_tech.Add(Language.listId["id11840"]);
			_Description_tech.Add(Language.listId["id11841"]);
			_Description_tech.Add(Language.listId["id11842"]);
			_Description_tech.Add(Language.listId["id11843"]);
			_Description_tech.Add(Language.listId["id11844"]);
			_Description_tech.Add(Language.listId["id11845"]);
			_Description_tech.Add(Language.listId["id11846"]);
			_Description_tech.Add(Language.listId["id11847"]);
			_Description_tech.Add(Language.listId["id11848"]);
			return _Description_tech;
		}
	}

	/// <summary>
	/// Index layout: id0 to id33 at 0 to 33, id1217 to id1245 at 34 to 62, id6152 to id6163 at 63
	/// to 74, id7793 to id7817 at 75 to 99, and id11849 to id11862 at 100 to 113.
	/// </summary>
	public JSONArray Name
	{
		get
		{
			if (_Name != null)
			{
				return _Name;
			}
			// The run boundaries line up with Description_tech. For example, index 34 is the
			// id1217 text here and the id1246 text there, and index 63 is id6152 here and id6164
			// there.
			_Name = new JSONArray();
			_Name.Add(Language.listId["id0"]);
			_Name.Add(Language.listId["id1"]);
			_Name.Add(Language.listId["id2"]);
			_Name.Add(Language.listId["id3"]);
			_Name.Add(Language.listId["id4"]);
			_Name.Add(Language.listId["id5"]);
			_Name.Add(Language.listId["id6"]);
			_Name.Add(Language.listId["id7"]);
			_Name.Add(Language.listId["id8"]);
			_Name.Add(Language.listId["id9"]);
			_Name.Add(Language.listId["id10"]);
			_Name.Add(Language.listId["id11"]);
			_Name.Add(Language.listId["id12"]);
			_Name.Add(Language.listId["id13"]);
			_Name.Add(Language.listId["id14"]);
			_Name.Add(Language.listId["id15"]);
			_Name.Add(Language.listId["id16"]);
			_Name.Add(Language.listId["id17"]);
			_Name.Add(Language.listId["id18"]);
			_Name.Add(Language.listId["id19"]);
			_Name.Add(Language.listId["id20"]);
			_Name.Add(Language.listId["id21"]);
			_Name.Add(Language.listId["id22"]);
			_Name.Add(Language.listId["id23"]);
			_Name.Add(Language.listId["id24"]);
			_Name.Add(Language.listId["id25"]);
			_Name.Add(Language.listId["id26"]);
			_Name.Add(Language.listId["id27"]);
			_Name.Add(Language.listId["id28"]);
			_Name.Add(Language.listId["id29"]);
			_Name.Add(Language.listId["id30"]);
			_Name.Add(Language.listId["id31"]);
			_Name.Add(Language.listId["id32"]);
			_Name.Add(Language.listId["id33"]);
			_Name.Add(Language.listId["id1217"]);
			_Name.Add(Language.listId["id1218"]);
			_Name.Add(Language.listId["id1219"]);
			_Name.Add(Language.listId["id1220"]);
			_Name.Add(Language.listId["id1221"]);
			_Name.Add(Language.listId["id1222"]);
			_Name.Add(Language.listId["id1223"]);
			_Name.Add(Language.listId["id1224"]);
			_Name.Add(Language.listId["id1225"]);
			_Name.Add(Language.listId["id1226"]);
			_Name.Add(Language.listId["id1227"]);
			_Name.Add(Language.listId["id1228"]);
			_Name.Add(Language.listId["id1229"]);
			_Name.Add(Language.listId["id1230"]);
			_Name.Add(Language.listId["id1231"]);
			_Name.Add(Language.listId["id1232"]);
			_Name.Add(Language.listId["id1233"]);
			_Name.Add(Language.listId["id1234"]);
			_Name.Add(Language.listId["id1235"]);
			_Name.Add(Language.listId["id1236"]);
			_Name.Add(Language.listId["id1237"]);
			_Name.Add(Language.listId["id1238"]);
			_Name.Add(Language.listId["id1239"]);
			_Name.Add(Language.listId["id1240"]);
			_Name.Add(Language.listId["id1241"]);
			_Name.Add(Language.listId["id1242"]);
			_Name.Add(Language.listId["id1243"]);
			_Name.Add(Language.listId["id1244"]);
			_Name.Add(Language.listId["id1245"]);
			// The third run starts here at index 63, after 34 entries from id0 to id33 and 29
			// entries from id1217 to id1245.
			_Name.Add(Language.listId["id6152"]);
			_Name.Add(Language.listId["id6153"]);
			_Name.Add(Language.listId["id6154"]);
			_Name.Add(Language.listId["id6155"]);
			_Name.Add(Language.listId["id6156"]);
			_Name.Add(Language.listId["id6157"]);
			_Name.Add(Language.listId["id6158"]);
			_Name.Add(Language.listId["id6159"]);
			_Name.Add(Language.listId["id6160"]);
			_Name.Add(Language.listId["id6161"]);
			_Name.Add(Language.listId["id6162"]);
			_Name.Add(Language.listId["id6163"]);
			// The fourth run starts here at index 75, after 12 entries from id6152 to id6163.
			_Name.Add(Language.listId["id7793"]);
			_Name.Add(Language.listId["id7794"]);
			_Name.Add(Language.listId["id7795"]);
			_Name.Add(Language.listId["id7796"]);
			_Name.Add(Language.listId["id7797"]);
			_Name.Add(Language.listId["id7798"]);
			_Name.Add(Language.listId["id7799"]);
			_Name.Add(Language.listId["id7800"]);
			_Name.Add(Language.listId["id7801"]);
			_Name.Add(Language.listId["id7802"]);
			_Name.Add(Language.listId["id7803"]);
			_Name.Add(Language.listId["id7804"]);
			_Name.Add(Language.listId["id7805"]);
			_Name.Add(Language.listId["id7806"]);
			_Name.Add(Language.listId["id7807"]);
			_Name.Add(Language.listId["id7808"]);
			_Name.Add(Language.listId["id7809"]);
			_Name.Add(Language.listId["id7810"]);
			_Name.Add(Language.listId["id7811"]);
			_Name.Add(Language.listId["id7812"]);
			_Name.Add(Language.listId["id7813"]);
			_Name.Add(Language.listId["id7814"]);
			_Name.Add(Language.listId["id7815"]);
			_Name.Add(Language.listId["id7816"]);
			_Name.Add(Language.listId["id7817"]);
			// The last run of 14 entries starts here at index 100 and ends at 113, the highest
			// valid index in this list.
			_Name.Add(Language.listId["id11849"]);
			_Name.Add(Language.listId["id11850"]);
			_Name.Add(Language.listId["id11851"]);
			_Name.Add(Language.listId["id11852"]);
			_Name.Add(Language.listId["id11853"]);
			_Name.Add(Language.listId["id11854"]);
			_Name.Add(Language.listId["id11855"]);
			_Name.Add(Language.listId["id11856"]);
			_Name.Add(Language.listId["id11857"]);
			_Name.Add(Language.listId["id11858"]);
			_Name.Add(Language.listId["id11859"]);
			_Name.Add(Language.listId["id11860"]);
			_Name.Add(Language.listId["id11861"]);
			_Name.Add(Language.listId["id11862"]);
			// Returns the cached array only after all 114 entries have been added, so no caller
			// sees a partly filled list.
			return _Name;
		}
	}
}
