/*
 * Supplies the report dialog's text by reading entries from the shared Language.listId table. Two
 * patterns are used, and they behave differently over time. Each string property looks up its key
 * and casts the result to string on every read, so it follows whatever the table holds at that
 * moment. Each JSONArray property builds its list on the first read, stores it in a private field
 * and returns that same instance afterwards, so its entries reflect the table as it was at first
 * access. Nothing here writes to Language.listId, so the table has to be filled before any getter
 * is read.
 */
using UnityEngine;
using SimpleJson;

public class XReportsMoreDetailed_Dialogs
{
	/// <summary>
	/// The string properties share one shape: one lookup in Language.listId and an explicit cast to
	/// string, with no local cache. A change to the table between two reads shows up on the next
	/// read. A property used inside a per-row loop repeats its lookup on each pass, so a caller
	/// that needs the text many times can read it once into a local.
	/// </summary>
	public string Target {
		get {
			return (string)Language.listId["id3459"];		}
	}

	/// <summary>
	/// Attacked, Defended and the other outcome labels each read their own key and none is derived
	/// from another, so editing one table entry changes only that label.
	/// </summary>
	public string Attacked {
		get {
			return (string)Language.listId["id2324"];		}
	}

	public string PowerPlaceInStatusDefencePlayrCannotAttack {
		get {
			return (string)Language.listId["id7503"];		}
	}

	public string Power {
		get {
			return (string)Language.listId["id2327"];		}
	}

	/// <summary>
	/// Fail and Success read unrelated keys, and nothing here maps a result flag to text. Code that
	/// shows one or the other must pick the property itself.
	/// </summary>
	public string Fail {
		get {
			return (string)Language.listId["id2352"];		}
	}

	/// <summary>
	/// This single string is separate from the ActionNotCompleted_Attack, _Espionage,
	/// _Reinforcements and _Onslaught arrays below. It is looked up again on every access, while
	/// those arrays are built once and kept.
	/// </summary>
	public string ActionNotCompleted {
		get {
			return (string)Language.listId["id1772"];		}
	}

	public string YourTroopCouldntReachTargetAndReturnedToCity {
		get {
			return (string)Language.listId["id1774"];		}
	}

	public string AttackPowerPlaceCanOnlyClanMember {
		get {
			return (string)Language.listId["id7743"];		}
	}

	public string EspionageSentFromCity {
		get {
			return (string)Language.listId["id2353"];		}
	}

	public string TargetInvaders {
		get {
			return (string)Language.listId["id7860"];		}
	}

	public string YouRepelledAttackOfPlayer {
		get {
			return (string)Language.listId["id2360"];		}
	}

	public string ForAttackInvadersJarlMustJoinClan {
		get {
			return (string)Language.listId["id7863"];		}
	}

	public string YourTroopsWereAttackedByEnemyNumberOfAttacks {
		get {
			return (string)Language.listId["id5581"];		}
	}

	public string YouAttackedLocation {
		get {
			return (string)Language.listId["id2343"];		}
	}

	public string A2Of9 {
		get {
			return (string)Language.listId["id2152"];		}
	}

	public string TimeLifeInvaderOver {
		get {
			return (string)Language.listId["id7862"];		}
	}

	public string ReceivedResources {
		get {
			return (string)Language.listId["id2369"];		}
	}

	/// <summary>
	/// Defeat and Victory are independent lookups, so a caller that reports an outcome chooses
	/// between the two properties itself.
	/// </summary>
	public string Defeat {
		get {
			return (string)Language.listId["id2344"];		}
	}

	public string TotalLoss {
		get {
			return (string)Language.listId["id2328"];		}
	}

	public string YourForcesWereAttackedByEnemy {
		get {
			return (string)Language.listId["id2359"];		}
	}

	/// <summary>
	/// HideMoreDetailedInformation and ShowMoreDetailedInformation read two different keys.
	/// Switching a label between them means reading the other property at the call site, not
	/// changing a value here.
	/// </summary>
	public string HideMoreDetailedInformation {
		get {
			return (string)Language.listId["id2333"];		}
	}

	public string HeroSkills {
		get {
			return (string)Language.listId["id2338"];		}
	}

	public string DuringStayingInLocationYourForcesWerentAttacked {
		get {
			return (string)Language.listId["id2358"];		}
	}

	public string Defence {
		get {
			return (string)Language.listId["id2341"];		}
	}

	public string ClanStrongholdWasDestroyed {
		get {
			return (string)Language.listId["id13266"];		}
	}

	public string Materials {
		get {
			return (string)Language.listId["id2356"];		}
	}

	public string City {
		get {
			return (string)Language.listId["id2367"];		}
	}

	public string NoBonuses {
		get {
			return (string)Language.listId["id8041"];		}
	}

	/// <summary>
	/// HideHeroBonus and ShowHeroBonus, like the detailed-information pair, read separate keys, so
	/// each label can be edited in the table without affecting the other.
	/// </summary>
	public string HideHeroBonus {
		get {
			return (string)Language.listId["id8043"];		}
	}

	public string ArrivedTo {
		get {
			return (string)Language.listId["id2361"];		}
	}

	/// <summary>
	/// This and the other members whose names end in N return the entry exactly as stored. If the
	/// text holds a placeholder, filling it is left to the caller, since no formatting happens in
	/// this class.
	/// </summary>
	public string EnemyAttackedYourLocationN {
		get {
			return (string)Language.listId["id200"];		}
	}

	public string EspionageInCity {
		get {
			return (string)Language.listId["id2345"];		}
	}

	public string ShowHeroBonus {
		get {
			return (string)Language.listId["id8042"];		}
	}

	public string Hero {
		get {
			return (string)Language.listId["id2334"];		}
	}

	public string ForcesInReinforcement {
		get {
			return (string)Language.listId["id2363"];		}
	}

	public string Bonuses {
		get {
			return (string)Language.listId["id2336"];		}
	}

	public string Total {
		get {
			return (string)Language.listId["id2350"];		}
	}

	public string SentResources {
		get {
			return (string)Language.listId["id2370"];		}
	}

	public string ShowMoreDetailedInformation {
		get {
			return (string)Language.listId["id2329"];		}
	}

	/// <summary>
	/// Like every property here, this one only reads text. It enforces nothing about who may send
	/// what; it just returns the stored entry.
	/// </summary>
	public string OnlyMembersClanCanSendReinforcementsPlacePower {
		get {
			return (string)Language.listId["id11863"];		}
	}

	public string Defended {
		get {
			return (string)Language.listId["id2325"];		}
	}

	public string TroopReturnedTo {
		get {
			return (string)Language.listId["id1088"];		}
	}

	public string Success {
		get {
			return (string)Language.listId["id2346"];		}
	}

	public string WhilePerformingMarch {
		get {
			return (string)Language.listId["id1773"];		}
	}

	public string YouSentEspionageIntoCityJarlN {
		get {
			return (string)Language.listId["id213"];		}
	}

	public string OnslaugthMembers {
		get {
			return (string)Language.listId["id7505"];		}
	}

	public string Buildings {
		get {
			return (string)Language.listId["id2339"];		}
	}

	public string NoForces {
		get {
			return (string)Language.listId["id2850"];		}
	}

	public string YouAttackedCity {
		get {
			return (string)Language.listId["id2321"];		}
	}

	public string MembersOfReinforcement {
		get {
			return (string)Language.listId["id2362"];		}
	}

	public string Boosts {
		get {
			return (string)Language.listId["id2849"];		}
	}

	public string Spied {
		get {
			return (string)Language.listId["id2351"];		}
	}

	public string Losses {
		get {
			return (string)Language.listId["id2335"];		}
	}

	public string ReceivedReinforcement {
		get {
			return (string)Language.listId["id2364"];		}
	}

	public string NoLosses {
		get {
			return (string)Language.listId["id2357"];		}
	}

	public string ArrivedResourcesToN {
		get {
			return (string)Language.listId["id201"];		}
	}

	public string InvaderDestroyByJarl {
		get {
			return (string)Language.listId["id7861"];		}
	}

	public string Forces {
		get {
			return (string)Language.listId["id2349"];		}
	}

	public string Resources {
		get {
			return (string)Language.listId["id2348"];		}
	}

	public string ScoutHealth {
		get {
			return (string)Language.listId["id11921"];		}
	}

	public string Reinforcements {
		get {
			return (string)Language.listId["id2326"];		}
	}

	public string Researches {
		get {
			return (string)Language.listId["id2340"];		}
	}

	public string Gained {
		get {
			return (string)Language.listId["id2355"];		}
	}

	public string SentReinforcement {
		get {
			return (string)Language.listId["id2365"];		}
	}

	public string YouSentEspionageToLocationN {
		get {
			return (string)Language.listId["id214"];		}
	}

	public string WithdrawnFrom {
		get {
			return (string)Language.listId["id2366"];		}
	}

	public string Trophies {
		get {
			return (string)Language.listId["id2847"];		}
	}

	public string HeroIsMissing {
		get {
			return (string)Language.listId["id3405"];		}
	}

	public string CollectingResourcesInLocation {
		get {
			return (string)Language.listId["id2354"];		}
	}

	public string PlayersProfit {
		get {
			return (string)Language.listId["id2322"];		}
	}

	public string Results {
		get {
			return (string)Language.listId["id2347"];		}
	}

	public string NoDefenders {
		get {
			return (string)Language.listId["id7449"];		}
	}

	public string Received {
		get {
			return (string)Language.listId["id2368"];		}
	}

	public string Victory {
		get {
			return (string)Language.listId["id2323"];		}
	}

	public string TroopLeftFrom {
		get {
			return (string)Language.listId["id970"];		}
	}

	/// <summary>
	/// Level is the last plain string lookup. Every member after it is a lazily built, cached
	/// JSONArray.
	/// </summary>
	public string Level {
		get {
			return (string)Language.listId["id3406"];		}
	}


	/// <summary>
	/// Backing field for ActionNotCompleted_Espionage. Null means the array has not been built yet.
	/// Nothing in this class clears it once set, so the list lives as long as this object.
	/// </summary>
	private SimpleJson.JSONArray _ActionNotCompleted_Espionage;

	/// <summary>
	/// Holds 11 entries in the order written. Each entry's position is fixed by the initializer
	/// order, so inserting or removing a line shifts the index of every later entry for any code
	/// that reads by position.
	/// </summary>
	public SimpleJson.JSONArray ActionNotCompleted_Espionage {
		get {
			// The assignment sits in the false branch of the conditional and itself yields the new
			// array, so the first read both stores and returns it. Later reads return that same
			// instance. Because the instance is shared, a change made through the returned array
			// is seen by every later reader.
			return _ActionNotCompleted_Espionage != null ? _ActionNotCompleted_Espionage : 
			_ActionNotCompleted_Espionage = new SimpleJson.JSONArray() {
				Language.listId["id1781"],
				Language.listId["id1782"],
				Language.listId["id1783"],
				Language.listId["id1784"],
				Language.listId["id1785"],
				Language.listId["id1786"],
				Language.listId["id1791"],
				Language.listId["id8116"],
				Language.listId["id8117"],
				Language.listId["id11524"],
				Language.listId["id12979"],
			}
			;
		}
	}


	/// <summary>
	/// Same lazy cache as the espionage list; it stays null until ActionNotCompleted_Reinforcements
	/// is first read.
	/// </summary>
	private SimpleJson.JSONArray _ActionNotCompleted_Reinforcements;

	/// <summary>
	/// The shortest list, with 4 entries, so any position past 3 is outside the array.
	/// </summary>
	public SimpleJson.JSONArray ActionNotCompleted_Reinforcements {
		get {
			return _ActionNotCompleted_Reinforcements != null ? _ActionNotCompleted_Reinforcements : 
			_ActionNotCompleted_Reinforcements = new SimpleJson.JSONArray() {
				Language.listId["id1787"],
				Language.listId["id1788"],
				Language.listId["id1789"],
				Language.listId["id1790"],
			}
			;
		}
	}


	/// <summary>
	/// Backing field for ActionNotCompleted_Onslaught, built on first read and kept afterwards.
	/// </summary>
	private SimpleJson.JSONArray _ActionNotCompleted_Onslaught;

	/// <summary>
	/// Holds 11 entries. This getter never re-reads the table after the first build, so later
	/// changes to Language.listId are not reflected here, unlike the string properties above.
	/// </summary>
	public SimpleJson.JSONArray ActionNotCompleted_Onslaught {
		get {
			return _ActionNotCompleted_Onslaught != null ? _ActionNotCompleted_Onslaught : 
			_ActionNotCompleted_Onslaught = new SimpleJson.JSONArray() {
				Language.listId["id6302"],
				Language.listId["id6303"],
				Language.listId["id6304"],
				Language.listId["id6305"],
				Language.listId["id6306"],
				Language.listId["id6307"],
				Language.listId["id6308"],
				Language.listId["id6309"],
				Language.listId["id6310"],
				Language.listId["id6311"],
				Language.listId["id6312"],
			}
			;
		}
	}


	/// <summary>
	/// Backing field for BonusesList, the largest cached list in this class.
	/// </summary>
	private SimpleJson.JSONArray _BonusesList;

	/// <summary>
	/// Builds 167 entries from three separate runs of keys. An index into this array is a position
	/// among all 167, not a key. Appending keeps existing positions stable, while inserting in the
	/// middle moves every later one.
	/// </summary>
	public SimpleJson.JSONArray BonusesList {
		get {
			// The whole 167-lookup initializer runs only on the first read. Later reads return the
			// stored array without touching Language.listId.
			return _BonusesList != null ? _BonusesList : 
			_BonusesList = new SimpleJson.JSONArray() {
				Language.listId["id3221"],
				Language.listId["id3222"],
				Language.listId["id3223"],
				Language.listId["id3224"],
				Language.listId["id3225"],
				Language.listId["id3226"],
				Language.listId["id3227"],
				Language.listId["id3228"],
				Language.listId["id3229"],
				Language.listId["id3230"],
				Language.listId["id3231"],
				Language.listId["id3232"],
				Language.listId["id3233"],
				Language.listId["id3234"],
				Language.listId["id3235"],
				Language.listId["id3236"],
				Language.listId["id3237"],
				Language.listId["id3238"],
				Language.listId["id3239"],
				Language.listId["id3240"],
				Language.listId["id3241"],
				Language.listId["id3242"],
				Language.listId["id3243"],
				Language.listId["id3244"],
				Language.listId["id3245"],
				Language.listId["id3246"],
				Language.listId["id3247"],
				Language.listId["id3248"],
				Language.listId["id3249"],
				Language.listId["id3250"],
				Language.listId["id3251"],
				Language.listId["id3252"],
				Language.listId["id3253"],
				Language.listId["id3254"],
				Language.listId["id3255"],
				Language.listId["id3256"],
				Language.listId["id3257"],
				Language.listId["id3258"],
				Language.listId["id3259"],
				Language.listId["id3260"],
				Language.listId["id3261"],
				Language.listId["id3262"],
				Language.listId["id3263"],
				Language.listId["id3264"],
				Language.listId["id3265"],
				Language.listId["id3266"],
				Language.listId["id3267"],
				Language.listId["id3268"],
				Language.listId["id3269"],
				Language.listId["id3270"],
				Language.listId["id3271"],
				Language.listId["id3272"],
				Language.listId["id3273"],
				Language.listId["id3274"],
				Language.listId["id3275"],
				Language.listId["id3276"],
				Language.listId["id3277"],
				Language.listId["id3278"],
				Language.listId["id3279"],
				Language.listId["id3280"],
				Language.listId["id3281"],
				Language.listId["id3282"],
				Language.listId["id3283"],
				Language.listId["id3284"],
				Language.listId["id3285"],
				Language.listId["id3286"],
				Language.listId["id3287"],
				Language.listId["id3288"],
				Language.listId["id3289"],
				Language.listId["id3290"],
				Language.listId["id3291"],
				Language.listId["id3292"],
				Language.listId["id3293"],
				Language.listId["id3294"],
				Language.listId["id7982"],
				Language.listId["id7983"],
				Language.listId["id7984"],
				Language.listId["id7985"],
				Language.listId["id7986"],
				Language.listId["id7987"],
				Language.listId["id7988"],
				Language.listId["id7989"],
				Language.listId["id7990"],
				Language.listId["id7991"],
				Language.listId["id7992"],
				Language.listId["id7993"],
				Language.listId["id7994"],
				Language.listId["id7995"],
				Language.listId["id7996"],
				Language.listId["id7997"],
				Language.listId["id7998"],
				Language.listId["id7999"],
				Language.listId["id8000"],
				Language.listId["id8001"],
				Language.listId["id8002"],
				Language.listId["id8003"],
				Language.listId["id8004"],
				Language.listId["id8005"],
				Language.listId["id8006"],
				Language.listId["id8007"],
				Language.listId["id8008"],
				Language.listId["id8009"],
				Language.listId["id8010"],
				Language.listId["id8011"],
				Language.listId["id8012"],
				Language.listId["id8013"],
				Language.listId["id8014"],
				Language.listId["id8015"],
				Language.listId["id8016"],
				Language.listId["id8017"],
				Language.listId["id8018"],
				Language.listId["id8019"],
				Language.listId["id8020"],
				Language.listId["id8021"],
				Language.listId["id8022"],
				Language.listId["id8023"],
				Language.listId["id8024"],
				Language.listId["id8025"],
				Language.listId["id8026"],
				Language.listId["id8027"],
				Language.listId["id8028"],
				Language.listId["id8029"],
				Language.listId["id8030"],
				Language.listId["id8031"],
				Language.listId["id8032"],
				Language.listId["id8033"],
				Language.listId["id8034"],
				Language.listId["id8035"],
				Language.listId["id8036"],
				Language.listId["id8037"],
				Language.listId["id8038"],
				Language.listId["id8039"],
				Language.listId["id8040"],
				Language.listId["id11933"],
				Language.listId["id11934"],
				Language.listId["id11935"],
				Language.listId["id11936"],
				Language.listId["id11937"],
				Language.listId["id11938"],
				Language.listId["id11939"],
				Language.listId["id11940"],
				Language.listId["id11941"],
				Language.listId["id11942"],
				Language.listId["id11943"],
				Language.listId["id11944"],
				Language.listId["id11945"],
				Language.listId["id11946"],
				Language.listId["id11947"],
				Language.listId["id11948"],
				Language.listId["id11949"],
				Language.listId["id11950"],
				Language.listId["id11951"],
				Language.listId["id11952"],
				Language.listId["id11953"],
				Language.listId["id11954"],
				Language.listId["id11955"],
				Language.listId["id11956"],
				Language.listId["id11957"],
				Language.listId["id11958"],
				Language.listId["id11959"],
				Language.listId["id11960"],
				Language.listId["id11961"],
				Language.listId["id11962"],
				Language.listId["id11963"],
				Language.listId["id11964"],
				Language.listId["id11965"],
				Language.listId["id11966"],
			}
			;
		}
	}


	/// <summary>
	/// Backing field for HeroMilitaryBonusList; null until the first read.
	/// </summary>
	private SimpleJson.JSONArray _HeroMilitaryBonusList;

	/// <summary>
	/// Holds 33 entries, drawn from four separate key runs that end with a single key. Order
	/// follows the initializer, not the numeric order of keys, so a new entry's position depends on
	/// where its line is placed.
	/// </summary>
	public SimpleJson.JSONArray HeroMilitaryBonusList {
		get {
			return _HeroMilitaryBonusList != null ? _HeroMilitaryBonusList : 
			_HeroMilitaryBonusList = new SimpleJson.JSONArray() {
				Language.listId["id8061"],
				Language.listId["id8062"],
				Language.listId["id8063"],
				Language.listId["id8064"],
				Language.listId["id8065"],
				Language.listId["id8066"],
				Language.listId["id8067"],
				Language.listId["id8068"],
				Language.listId["id8069"],
				Language.listId["id8070"],
				Language.listId["id8071"],
				Language.listId["id8072"],
				Language.listId["id11906"],
				Language.listId["id11907"],
				Language.listId["id11908"],
				Language.listId["id11909"],
				Language.listId["id11910"],
				Language.listId["id11911"],
				Language.listId["id11912"],
				Language.listId["id11970"],
				Language.listId["id11971"],
				Language.listId["id11972"],
				Language.listId["id11973"],
				Language.listId["id11974"],
				Language.listId["id11975"],
				Language.listId["id11976"],
				Language.listId["id11977"],
				Language.listId["id11978"],
				Language.listId["id11979"],
				Language.listId["id11980"],
				Language.listId["id11981"],
				Language.listId["id11982"],
				Language.listId["id12003"],
			}
			;
		}
	}


	/// <summary>
	/// Backing field for HeroEconomicBonusList; set once, on the first read.
	/// </summary>
	private SimpleJson.JSONArray _HeroEconomicBonusList;

	/// <summary>
	/// Holds 15 entries: two key runs of 9 and 5, then one trailing key. As with the other lists,
	/// reading by position ties callers to this exact order.
	/// </summary>
	public SimpleJson.JSONArray HeroEconomicBonusList {
		get {
			return _HeroEconomicBonusList != null ? _HeroEconomicBonusList : 
			_HeroEconomicBonusList = new SimpleJson.JSONArray() {
				Language.listId["id8052"],
				Language.listId["id8053"],
				Language.listId["id8054"],
				Language.listId["id8055"],
				Language.listId["id8056"],
				Language.listId["id8057"],
				Language.listId["id8058"],
				Language.listId["id8059"],
				Language.listId["id8060"],
				Language.listId["id11901"],
				Language.listId["id11902"],
				Language.listId["id11903"],
				Language.listId["id11904"],
				Language.listId["id11905"],
				Language.listId["id12005"],
			}
			;
		}
	}


	/// <summary>
	/// Backing field for ActionNotCompleted_Attack, following the same null-until-first-read rule.
	/// </summary>
	private SimpleJson.JSONArray _ActionNotCompleted_Attack;

	/// <summary>
	/// Holds 10 entries: a run of 6, a run of 3, then one more. It is a separate list from the
	/// single ActionNotCompleted string, so changing one leaves the other untouched.
	/// </summary>
	public SimpleJson.JSONArray ActionNotCompleted_Attack {
		get {
			return _ActionNotCompleted_Attack != null ? _ActionNotCompleted_Attack : 
			_ActionNotCompleted_Attack = new SimpleJson.JSONArray() {
				Language.listId["id1775"],
				Language.listId["id1776"],
				Language.listId["id1777"],
				Language.listId["id1778"],
				Language.listId["id1779"],
				Language.listId["id1780"],
				Language.listId["id11521"],
				Language.listId["id11522"],
				Language.listId["id11523"],
				Language.listId["id12980"],
			}
			;
		}
	}


	/// <summary>
	/// Backing field for HeroInvadersBonusList; once built it is reused for the life of this
	/// object.
	/// </summary>
	private SimpleJson.JSONArray _HeroInvadersBonusList;

	/// <summary>
	/// Holds 7 entries from one consecutive key run, so valid positions are 0 through 6.
	/// </summary>
	public SimpleJson.JSONArray HeroInvadersBonusList {
		get {
			return _HeroInvadersBonusList != null ? _HeroInvadersBonusList : 
			_HeroInvadersBonusList = new SimpleJson.JSONArray() {
				Language.listId["id8073"],
				Language.listId["id8074"],
				Language.listId["id8075"],
				Language.listId["id8076"],
				Language.listId["id8077"],
				Language.listId["id8078"],
				Language.listId["id8079"],
			}
			;
		}
	}

}
