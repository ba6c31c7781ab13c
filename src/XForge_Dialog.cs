/// <summary>
/// Supplies the localized text for the forge dialog by pairing fixed keys in the shared
/// Language.listId table with named members. Most members are string getters that look up one entry
/// and cast it on every read, so they keep no state of their own. Two members,
/// BonusesOfMaterialsForCraft and Material_Types, instead gather many entries into a
/// SimpleJson.JSONArray on first read. On every later read they return that same cached array,
/// which is held in the two private fields at the end. Language.listId must be filled before any
/// member is read, because each getter indexes it directly with no fallback of its own.
/// </summary>
public class XForge_Dialog
{
	 /// <summary>
	 /// The getters from here through SeparatorPlayerItem share one shape: index Language.listId
	 /// with a literal key and cast the result to string. Nothing is stored on the instance, so
	 /// every read repeats the lookup and returns whatever the table holds at that moment. Keys are
	 /// written out one by one and are neither contiguous nor in numeric order across the getters,
	 /// so a new entry needs its own getter with its exact key rather than a key computed from a
	 /// neighbour.
	 /// </summary>
	 public string ByCapturingResourceLocationsOnGlobalMap { get { return (string)Language.listId["id1699"]; } }
	 public string SeparatorInvadersItem { get { return (string)Language.listId["id7865"]; } }
	 public string NoEquipment { get { return (string)Language.listId["id1802"]; } }
	 public string SubTab_Boots { get { return (string)Language.listId["id1982"]; } }
	 /// <summary>
	 /// The cast expects the looked-up entry to be convertible to string. What happens for a
	 /// missing key or an entry of another kind is decided by Language.listId and the cast, not by
	 /// any check in this class, since no getter here tests for presence or type first.
	 /// </summary>
	 public string CreatingInProgress { get { return (string)Language.listId["id1984"]; } }
	 public string ChancesOfGettingItemOfCertainType { get { return (string)Language.listId["id2491"]; } }
	 public string SubTab_Materials { get { return (string)Language.listId["id1964"]; } }
	 public string SubTab_Weapon { get { return (string)Language.listId["id4990"]; } }
	 /// <summary>
	 /// Property names and keys are tied together only by these literals. Renaming a property
	 /// leaves its key and text unchanged. Editing the key string changes the text shown wherever
	 /// the property is read, with no compile-time signal.
	 /// </summary>
	 public string UseSliderSelectAmountMaterials { get { return (string)Language.listId["id12815"]; } }
	 public string CombineMaterialsToImproveTheirQuality { get { return (string)Language.listId["id1963"]; } }
	 public string YouHaveForForge { get { return (string)Language.listId["id11998"]; } }
	 public string Connected_Win_Name_CraftingItem { get { return (string)Language.listId["id5333"]; } }
	 public string TypeOfItem { get { return (string)Language.listId["id2492"]; } }
	 public string EquippedOnTheHeroWhoIsOutOfTheTown { get { return (string)Language.listId["id11352"]; } }
	 /// <summary>
	 /// Like every string getter here, this one returns the table entry as stored. No member of
	 /// this class formats, trims or substitutes anything in the text it returns.
	 /// </summary>
	 public string NOfTypeN { get { return (string)Language.listId["id5332"]; } }
	 public string ChoiceOfMaterialType { get { return (string)Language.listId["id5338"]; } }
	 public string Combining { get { return (string)Language.listId["id12814"]; } }
	 public string YouCanIncreaseCapacityUsingInventoryExpander { get { return (string)Language.listId["id11997"]; } }
	 public string HeroLevel { get { return (string)Language.listId["id8193"]; } }
	 public string Tab_Items { get { return (string)Language.listId["id1967"]; } }
	 public string HeroOfNLevel { get { return (string)Language.listId["id2490"]; } }
	 public string Tab_Storage { get { return (string)Language.listId["id1965"]; } }
	 public string ByPurchasingChestsInItemStore { get { return (string)Language.listId["id1700"]; } }
	 public string ByCompletingTasksAndReceivingRewards { get { return (string)Language.listId["id1698"]; } }
	 /// <summary>
	 /// Despite its long name, this is an ordinary single-key getter. The member name plays no part
	 /// in the lookup, and only the literal key decides which entry is returned.
	 /// </summary>
	 public string YouCanChooseMaterialOfAnyTypeOfThoseThatYouHaveMaterialTypeMatchesColorOfBackgroundIfCertainTypeOfMaterialIsMissingWindowOfSlotWillBeBlockedOnTypeOfSelectedMaterialsWillDependQualityOfCraftingItem { get { return (string)Language.listId["id5339"]; } }
	 public string NotEnoughMaterialsToCombine { get { return (string)Language.listId["id1978"]; } }
	 public string SubTab_Gloves { get { return (string)Language.listId["id1983"]; } }
	 public string SubTab_Armors { get { return (string)Language.listId["id1981"]; } }
	 public string Bonuses { get { return (string)Language.listId["id5331"]; } }
	 public string AdditionalFreeSlotsInventory { get { return (string)Language.listId["id12754"]; } }
	 public string MaterialMaxLevel { get { return (string)Language.listId["id2020"]; } }
	 public string PlayerHas { get { return (string)Language.listId["id1971"]; } }
	 public string NotAvailable { get { return (string)Language.listId["id5334"]; } }
	 public string Type { get { return (string)Language.listId["id2489"]; } }
	 public string YourInventoryFull { get { return (string)Language.listId["id11995"]; } }
	 public string YouCanIncreaseCapacityUsingInventoryExpanderOrDismantlingEquipment { get { return (string)Language.listId["id11996"]; } }
	 public string BulkCombiningWillGiveYou { get { return (string)Language.listId["id12820"]; } }
	 /// <summary>
	 /// CreateForGold and CreateForResources read adjacent keys, but each is a separate lookup.
	 /// Neither text is derived from the other, so changing one key affects only its own property.
	 /// </summary>
	 public string CreateForGold { get { return (string)Language.listId["id5336"]; } }
	 public string CraftingItemInProgress { get { return (string)Language.listId["id5337"]; } }
	 public string All { get { return (string)Language.listId["id1979"]; } }
	 public string ResultOfCombining { get { return (string)Language.listId["id12002"]; } }
	 public string CreateForResources { get { return (string)Language.listId["id5335"]; } }
	 public string SubTab_Helmets { get { return (string)Language.listId["id1980"]; } }
	 public string BtnInForge { get { return (string)Language.listId["id8204"]; } }
	 public string Tab_Info { get { return (string)Language.listId["id1962"]; } }
	 public string SubTab_Items { get { return (string)Language.listId["id1970"]; } }
	 public string Win_Name { get { return (string)Language.listId["id1961"]; } }
	 public string NoMaterials { get { return (string)Language.listId["id1801"]; } }
	 public string ListBtn { get { return (string)Language.listId["id12001"]; } }
	 public string NotEnoughMaterialsBuySome { get { return (string)Language.listId["id1702"]; } }
	 public string InventoryFullMessage { get { return (string)Language.listId["id12755"]; } }
	 public string TilesBtn { get { return (string)Language.listId["id12000"]; } }
	 public string YouCanGetMoreMaterialsFollowingWays { get { return (string)Language.listId["id1697"]; } }
	 public string Tab_Materials { get { return (string)Language.listId["id1966"]; } }
	 public string ImpossibleToUpgradeEpicMaterial { get { return (string)Language.listId["id1806"]; } }
	 public string SelectMaterialItAutomaticallyPlaced { get { return (string)Language.listId["id11999"]; } }
	 public string NotEnoughMaterials { get { return (string)Language.listId["id1696"]; } }
	 public string NeededToCraft { get { return (string)Language.listId["id13222"]; } }
	 public string ChooseAnyMaterialAndItWillAutomaticallyPlacedInSlotsForCombining { get { return (string)Language.listId["id1703"]; } }
	 /// <summary>
	 /// This is the last of the per-read string getters. The two members below build and cache
	 /// arrays instead, and they store the entries as they come from the table rather than casting
	 /// them to string.
	 /// </summary>
	 public string SeparatorPlayerItem { get { return (string)Language.listId["id7864"]; } }


	 /// <summary>
	 /// This list is built lazily. The first read finds the backing field null, creates a
	 /// JSONArray, appends 301 entries and keeps it. Every later read returns at this first check
	 /// with that same instance. Because the instance is shared, any caller that adds, removes or
	 /// replaces entries changes what all later readers of this property see.
	 /// </summary>
	 public SimpleJson.JSONArray BonusesOfMaterialsForCraft { get { if (_BonusesOfMaterialsForCraft != null) return _BonusesOfMaterialsForCraft; 

					// The new array is stored in the field before it is filled, so the field is
					// non-null from here on. If a lookup below were to throw, the field would
					// already hold a partly filled array, and later reads would return it as it
					// stands without retrying the missing entries.
					_BonusesOfMaterialsForCraft = new SimpleJson.JSONArray();

					// An entry's position in the array follows the order of these Add calls,
					// starting at zero. Index 0 holds the entry for id3318, and this first run
					// ends with id3330 at index 12. Inserting, removing or reordering any line
					// shifts every later index, so code that reads this array by position would
					// then get a different entry.
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3318"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3319"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3320"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3321"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3322"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3323"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3324"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3325"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3326"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3327"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3328"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3329"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id3330"]);
					// A second run of keys starts here. Index 13 holds id7956, and this short run
					// of three keys covers indices 13 to 15.
					_BonusesOfMaterialsForCraft.Add(Language.listId["id7956"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id7957"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id7958"]);
					// The third run, id8282 through id8287, fills indices 16 to 21.
					_BonusesOfMaterialsForCraft.Add(Language.listId["id8282"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id8283"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id8284"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id8285"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id8286"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id8287"]);
					// The longest run begins here, with id11053 at index 22. Each following line
					// adds the next key in sequence, so key id11053+k lands at index 22+k.
					// Example: id11100 is 47 past the start, so it sits at index 22 + 47 = 69.
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11053"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11054"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11055"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11056"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11057"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11058"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11059"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11060"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11061"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11062"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11063"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11064"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11065"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11066"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11067"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11068"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11069"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11070"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11071"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11072"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11073"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11074"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11075"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11076"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11077"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11078"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11079"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11080"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11081"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11082"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11083"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11084"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11085"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11086"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11087"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11088"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11089"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11090"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11091"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11092"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11093"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11094"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11095"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11096"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11097"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11098"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11099"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11100"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11101"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11102"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11103"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11104"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11105"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11106"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11107"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11108"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11109"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11110"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11111"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11112"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11113"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11114"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11115"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11116"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11117"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11118"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11119"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11120"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11121"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11122"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11123"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11124"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11125"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11126"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11127"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11128"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11129"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11130"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11131"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11132"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11133"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11134"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11135"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11136"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11137"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11138"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11139"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11140"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11141"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11142"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11143"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11144"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11145"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11146"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11147"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11148"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11149"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11150"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11151"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11152"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11153"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11154"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11155"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11156"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11157"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11158"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11159"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11160"]);
					// The same rule still holds midway through the run. id11161 is 108 past
					// id11053, so it sits at index 22 + 108 = 130.
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11161"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11162"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11163"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11164"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11165"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11166"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11167"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11168"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11169"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11170"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11171"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11172"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11173"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11174"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11175"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11176"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11177"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11178"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11179"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11180"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11181"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11182"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11183"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11184"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11185"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11186"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11187"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11188"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11189"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11190"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11191"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11192"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11193"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11194"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11195"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11196"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11197"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11198"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11199"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11200"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11201"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11202"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11203"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11204"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11205"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11206"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11207"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11208"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11209"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11210"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11211"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11212"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11213"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11214"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11215"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11216"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11217"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11218"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11219"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11220"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11221"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11222"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11223"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11224"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11225"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11226"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11227"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11228"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11229"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11230"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11231"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11232"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11233"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11234"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11235"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11236"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11237"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11238"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11239"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11240"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11241"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11242"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11243"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11244"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11245"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11246"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11247"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11248"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11249"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11250"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11251"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11252"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11253"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11254"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11255"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11256"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11257"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11258"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11259"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11260"]);
					// Checking the rule again: id11261 is 208 past id11053, so it sits at index 22
					// + 208 = 230.
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11261"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11262"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11263"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11264"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11265"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11266"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11267"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11268"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11269"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11270"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11271"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11272"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11273"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11274"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11275"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11276"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11277"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11278"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11279"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11280"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11281"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11282"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11283"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11284"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11285"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11286"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11287"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11288"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11289"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11290"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11291"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11292"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11293"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11294"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11295"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11296"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11297"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11298"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11299"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11300"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11301"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11302"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11303"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11304"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11305"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11306"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11307"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11308"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11309"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11310"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11311"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11312"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11313"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11314"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11315"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11316"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11317"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11318"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11319"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11320"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11321"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11322"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11323"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11324"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11325"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11326"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11327"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11328"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11329"]);
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11330"]);
					// The final Add puts id11331 at index 22 + 278 = 300. The finished array
					// therefore has 301 entries, and valid indices run from 0 to 300. Appending
					// after this line keeps every existing index unchanged.
					_BonusesOfMaterialsForCraft.Add(Language.listId["id11331"]);

					// This returns the array just filled. From now on the null check at the top of
					// the getter short-circuits, so the lookups above are not repeated, even if
					// Language.listId later holds different entries. The string getters, by
					// contrast, would pick up such changes.
					return _BonusesOfMaterialsForCraft; } }
	 /// <summary>
	 /// This applies the same lazy pattern on a smaller scale. Seven entries are gathered into
	 /// _Material_Types on the first read, and the cached instance is returned on every later read.
	 /// As with the bonuses list, callers share one mutable array, so any change one of them makes
	 /// persists for all others.
	 /// </summary>
	 public SimpleJson.JSONArray Material_Types { get { if (_Material_Types != null) return _Material_Types; 

					// The array is stored in the field before it is filled, with the same
					// consequence as in the bonuses list if any lookup below fails partway.
					_Material_Types = new SimpleJson.JSONArray();

					// Indices 0 to 5 hold id1998 through id2003 in order, each key one above the
					// last, so id1998+k sits at index k for k from 0 to 5.
					_Material_Types.Add(Language.listId["id1998"]);
					_Material_Types.Add(Language.listId["id1999"]);
					_Material_Types.Add(Language.listId["id2000"]);
					_Material_Types.Add(Language.listId["id2001"]);
					_Material_Types.Add(Language.listId["id2002"]);
					_Material_Types.Add(Language.listId["id2003"]);
					// The seventh entry breaks the numeric run: id5512 sits at index 6. That gives
					// a count of 7 and a last valid index of 6. Appending a new type after this
					// line keeps existing indices stable, while inserting earlier would shift this
					// entry and any that follow.
					_Material_Types.Add(Language.listId["id5512"]);

					// The instance returned here is the one now held in _Material_Types, so every
					// later read gets this same object.
					return _Material_Types; } }
		/// <summary>
		/// This is the backing store for BonusesOfMaterialsForCraft. It is null until that getter
		/// first runs, and in this class only that getter assigns it. Any non-null value is
		/// returned as is, with no check of its contents or length.
		/// </summary>
		SimpleJson.JSONArray _BonusesOfMaterialsForCraft;
	 /// <summary>
	 /// This is the backing store for Material_Types and follows the same rule: null means the
	 /// array has not been built yet. Once the getter sets it, the stored array is returned
	 /// unchanged on every later read.
	 /// </summary>
	 SimpleJson.JSONArray _Material_Types;
}
