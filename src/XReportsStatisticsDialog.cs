/*
 * Provides the report statistics dialog's texts, all read from the shared Language.listId table.
 * Four string properties look up one key each on every read and cast the result to string. Five
 * JSONArray properties build an ordered list of lookups on their first read, store it in a
 * matching private field and return that same array afterwards, so each text is reached by its
 * position in the array. No call order is required, because each list fills itself on demand.
 */
using SimpleJson;
using UnityEngine;

public class XReportsStatisticsDialog
{
	/// <summary>
	/// Cache for ReportBonusItemType; null until that property is first read, then it holds 9
	/// entries for the life of this instance, since nothing in the class resets it.
	/// </summary>
	private JSONArray _ReportBonusItemType;
	/// <summary>
	/// Cache behind heroSkill, filled with 77 entries on the first read and never cleared.
	/// </summary>
	private JSONArray _heroSkill;
	/// <summary>
	/// Cache behind BuildingType; it holds 9 entries once built.
	/// </summary>
	private JSONArray _BuildingType;
	/// <summary>
	/// Cache behind ReportBonusType; it holds 49 entries once built, taken from two separate key
	/// ranges.
	/// </summary>
	private JSONArray _ReportBonusType;
	/// <summary>
	/// Cache behind BonusType; it holds 237 entries once built, also taken from two key ranges.
	/// </summary>
	private JSONArray _BonusType;
	
	/// <summary>
	/// Unlike the arrays below, each string property repeats its lookup on every read, so it
	/// reflects the current contents of Language.listId; a stored value that is not a string makes
	/// the cast throw InvalidCastException.
	/// </summary>
	public string Opponent
	{
		get
		{
			return (string)Language.listId["id12326"];
		}
	}
	
	/// <summary>
	/// Reads key id12508, which lies outside the id12315 to id12343 range that BuildingType and the
	/// neighbouring texts draw from.
	/// </summary>
	public string hintForReport
	{
		get
		{
			return (string)Language.listId["id12508"];
		}
	}
	
	public string Yours
	{
		get
		{
			return (string)Language.listId["id12325"];
		}
	}
	
	/// <summary>
	/// Equipment, Yours and Opponent read keys id12324 to id12326, directly after the BuildingType
	/// range that ends at id12323.
	/// </summary>
	public string Equipment
	{
		get
		{
			return (string)Language.listId["id12324"];
		}
	}
	
	/// <summary>
	/// Lazily builds a 9-entry array from keys id12020 to id12028, so entry i holds the lookup of
	/// id(12020 + i); for example, index 4 reads id12024.
	/// </summary>
	public JSONArray ReportBonusItemType
	{
		get
		{
			// Returns the array built by an earlier read. Because the same instance is handed out
			// each time, a caller that changes it also changes what every later read returns.
			if (_ReportBonusItemType != null)
			{
				return _ReportBonusItemType;
			}
			// First read: the order of the Add calls below fixes each entry's index, so inserting
			// or removing a line shifts every following index by one.
			_ReportBonusItemType = new JSONArray();
			// Entries are stored as the lookup returns them, with no string cast, so a value of
			// any type is kept as is instead of failing a cast here.
			_ReportBonusItemType.Add(Language.listId["id12020"]);
			_ReportBonusItemType.Add(Language.listId["id12021"]);
			_ReportBonusItemType.Add(Language.listId["id12022"]);
			_ReportBonusItemType.Add(Language.listId["id12023"]);
			_ReportBonusItemType.Add(Language.listId["id12024"]);
			_ReportBonusItemType.Add(Language.listId["id12025"]);
			_ReportBonusItemType.Add(Language.listId["id12026"]);
			_ReportBonusItemType.Add(Language.listId["id12027"]);
			_ReportBonusItemType.Add(Language.listId["id12028"]);
			// Once assigned, the field stays set, so later changes to Language.listId are not seen
			// through this property on this instance.
			return _ReportBonusItemType;
		}
	}
	
	/// <summary>
	/// Same lazy pattern with 77 entries from one unbroken run, id12070 to id12146: index i reads
	/// id(12070 + i), so index 0 is id12070 and the last index, 76, is id12146.
	/// </summary>
	public JSONArray heroSkill
	{
		get
		{
			// A non-null field means an earlier read already built all 77 entries.
			if (_heroSkill != null)
			{
				return _heroSkill;
			}
			_heroSkill = new JSONArray();
			// This run starts at id12070, the key right after the end of ReportBonusType's first
			// range at id12069.
			_heroSkill.Add(Language.listId["id12070"]);
			_heroSkill.Add(Language.listId["id12071"]);
			_heroSkill.Add(Language.listId["id12072"]);
			_heroSkill.Add(Language.listId["id12073"]);
			_heroSkill.Add(Language.listId["id12074"]);
			_heroSkill.Add(Language.listId["id12075"]);
			_heroSkill.Add(Language.listId["id12076"]);
			_heroSkill.Add(Language.listId["id12077"]);
			_heroSkill.Add(Language.listId["id12078"]);
			_heroSkill.Add(Language.listId["id12079"]);
			_heroSkill.Add(Language.listId["id12080"]);
			_heroSkill.Add(Language.listId["id12081"]);
			_heroSkill.Add(Language.listId["id12082"]);
			_heroSkill.Add(Language.listId["id12083"]);
			_heroSkill.Add(Language.listId["id12084"]);
			_heroSkill.Add(Language.listId["id12085"]);
			_heroSkill.Add(Language.listId["id12086"]);
			_heroSkill.Add(Language.listId["id12087"]);
			_heroSkill.Add(Language.listId["id12088"]);
			_heroSkill.Add(Language.listId["id12089"]);
			_heroSkill.Add(Language.listId["id12090"]);
			_heroSkill.Add(Language.listId["id12091"]);
			_heroSkill.Add(Language.listId["id12092"]);
			_heroSkill.Add(Language.listId["id12093"]);
			_heroSkill.Add(Language.listId["id12094"]);
			_heroSkill.Add(Language.listId["id12095"]);
			_heroSkill.Add(Language.listId["id12096"]);
			_heroSkill.Add(Language.listId["id12097"]);
			_heroSkill.Add(Language.listId["id12098"]);
			_heroSkill.Add(Language.listId["id12099"]);
			_heroSkill.Add(Language.listId["id12100"]);
			_heroSkill.Add(Language.listId["id12101"]);
			_heroSkill.Add(Language.listId["id12102"]);
			_heroSkill.Add(Language.listId["id12103"]);
			_heroSkill.Add(Language.listId["id12104"]);
			_heroSkill.Add(Language.listId["id12105"]);
			_heroSkill.Add(Language.listId["id12106"]);
			_heroSkill.Add(Language.listId["id12107"]);
			_heroSkill.Add(Language.listId["id12108"]);
			_heroSkill.Add(Language.listId["id12109"]);
			_heroSkill.Add(Language.listId["id12110"]);
			_heroSkill.Add(Language.listId["id12111"]);
			_heroSkill.Add(Language.listId["id12112"]);
			_heroSkill.Add(Language.listId["id12113"]);
			_heroSkill.Add(Language.listId["id12114"]);
			_heroSkill.Add(Language.listId["id12115"]);
			_heroSkill.Add(Language.listId["id12116"]);
			_heroSkill.Add(Language.listId["id12117"]);
			_heroSkill.Add(Language.listId["id12118"]);
			_heroSkill.Add(Language.listId["id12119"]);
			_heroSkill.Add(Language.listId["id12120"]);
			_heroSkill.Add(Language.listId["id12121"]);
			_heroSkill.Add(Language.listId["id12122"]);
			_heroSkill.Add(Language.listId["id12123"]);
			_heroSkill.Add(Language.listId["id12124"]);
			_heroSkill.Add(Language.listId["id12125"]);
			_heroSkill.Add(Language.listId["id12126"]);
			_heroSkill.Add(Language.listId["id12127"]);
			_heroSkill.Add(Language.listId["id12128"]);
			_heroSkill.Add(Language.listId["id12129"]);
			_heroSkill.Add(Language.listId["id12130"]);
			_heroSkill.Add(Language.listId["id12131"]);
			_heroSkill.Add(Language.listId["id12132"]);
			_heroSkill.Add(Language.listId["id12133"]);
			_heroSkill.Add(Language.listId["id12134"]);
			_heroSkill.Add(Language.listId["id12135"]);
			_heroSkill.Add(Language.listId["id12136"]);
			_heroSkill.Add(Language.listId["id12137"]);
			_heroSkill.Add(Language.listId["id12138"]);
			_heroSkill.Add(Language.listId["id12139"]);
			_heroSkill.Add(Language.listId["id12140"]);
			_heroSkill.Add(Language.listId["id12141"]);
			_heroSkill.Add(Language.listId["id12142"]);
			_heroSkill.Add(Language.listId["id12143"]);
			_heroSkill.Add(Language.listId["id12144"]);
			_heroSkill.Add(Language.listId["id12145"]);
			_heroSkill.Add(Language.listId["id12146"]);
			// Count check: 12146 - 12070 + 1 = 77 entries. Append any new entry after the last
			// line so that existing indices keep their meaning.
			return _heroSkill;
		}
	}
	
	/// <summary>
	/// Lazily builds 9 entries from keys id12315 to id12323; index i reads id(12315 + i), so index
	/// 8 is id12323.
	/// </summary>
	public JSONArray BuildingType
	{
		get
		{
			if (_BuildingType != null)
			{
				return _BuildingType;
			}
			_BuildingType = new JSONArray();
			// Entry 0. The run ends at id12323, just before the Equipment key id12324.
			_BuildingType.Add(Language.listId["id12315"]);
			_BuildingType.Add(Language.listId["id12316"]);
			_BuildingType.Add(Language.listId["id12317"]);
			_BuildingType.Add(Language.listId["id12318"]);
			_BuildingType.Add(Language.listId["id12319"]);
			_BuildingType.Add(Language.listId["id12320"]);
			_BuildingType.Add(Language.listId["id12321"]);
			_BuildingType.Add(Language.listId["id12322"]);
			_BuildingType.Add(Language.listId["id12323"]);
			// Returns the newly stored array, which is the same reference every later read of
			// BuildingType receives.
			return _BuildingType;
		}
	}
	
	/// <summary>
	/// Lazily builds 49 entries from two key ranges. Indices 0 to 40 read id12029 to id12069, where
	/// index i gives id(12029 + i). Indices 41 to 48 read id12336 to id12343, where index i gives
	/// id(12336 + i - 41).
	/// </summary>
	public JSONArray ReportBonusType
	{
		get
		{
			if (_ReportBonusType != null)
			{
				return _ReportBonusType;
			}
			_ReportBonusType = new JSONArray();
			// First range of 41 keys (12069 - 12029 + 1 = 41), filling indices 0 through 40.
			_ReportBonusType.Add(Language.listId["id12029"]);
			_ReportBonusType.Add(Language.listId["id12030"]);
			_ReportBonusType.Add(Language.listId["id12031"]);
			_ReportBonusType.Add(Language.listId["id12032"]);
			_ReportBonusType.Add(Language.listId["id12033"]);
			_ReportBonusType.Add(Language.listId["id12034"]);
			_ReportBonusType.Add(Language.listId["id12035"]);
			_ReportBonusType.Add(Language.listId["id12036"]);
			_ReportBonusType.Add(Language.listId["id12037"]);
			_ReportBonusType.Add(Language.listId["id12038"]);
			_ReportBonusType.Add(Language.listId["id12039"]);
			_ReportBonusType.Add(Language.listId["id12040"]);
			_ReportBonusType.Add(Language.listId["id12041"]);
			_ReportBonusType.Add(Language.listId["id12042"]);
			_ReportBonusType.Add(Language.listId["id12043"]);
			_ReportBonusType.Add(Language.listId["id12044"]);
			_ReportBonusType.Add(Language.listId["id12045"]);
			_ReportBonusType.Add(Language.listId["id12046"]);
			_ReportBonusType.Add(Language.listId["id12047"]);
			_ReportBonusType.Add(Language.listId["id12048"]);
			_ReportBonusType.Add(Language.listId["id12049"]);
			_ReportBonusType.Add(Language.listId["id12050"]);
			_ReportBonusType.Add(Language.listId["id12051"]);
			_ReportBonusType.Add(Language.listId["id12052"]);
			_ReportBonusType.Add(Language.listId["id12053"]);
			_ReportBonusType.Add(Language.listId["id12054"]);
			_ReportBonusType.Add(Language.listId["id12055"]);
			_ReportBonusType.Add(Language.listId["id12056"]);
			_ReportBonusType.Add(Language.listId["id12057"]);
			_ReportBonusType.Add(Language.listId["id12058"]);
			_ReportBonusType.Add(Language.listId["id12059"]);
			_ReportBonusType.Add(Language.listId["id12060"]);
			_ReportBonusType.Add(Language.listId["id12061"]);
			_ReportBonusType.Add(Language.listId["id12062"]);
			_ReportBonusType.Add(Language.listId["id12063"]);
			_ReportBonusType.Add(Language.listId["id12064"]);
			_ReportBonusType.Add(Language.listId["id12065"]);
			_ReportBonusType.Add(Language.listId["id12066"]);
			_ReportBonusType.Add(Language.listId["id12067"]);
			_ReportBonusType.Add(Language.listId["id12068"]);
			_ReportBonusType.Add(Language.listId["id12069"]);
			// The second range starts here at index 41, jumping from id12069 to id12336. For
			// example, index 45 reads id12340, so the id(12029 + i) formula no longer holds past
			// index 40.
			_ReportBonusType.Add(Language.listId["id12336"]);
			_ReportBonusType.Add(Language.listId["id12337"]);
			_ReportBonusType.Add(Language.listId["id12338"]);
			_ReportBonusType.Add(Language.listId["id12339"]);
			_ReportBonusType.Add(Language.listId["id12340"]);
			_ReportBonusType.Add(Language.listId["id12341"]);
			_ReportBonusType.Add(Language.listId["id12342"]);
			_ReportBonusType.Add(Language.listId["id12343"]);
			// Total length is 41 + 8 = 49, so any index of 49 or above is beyond the array.
			return _ReportBonusType;
		}
	}
	
	/// <summary>
	/// The largest list, built lazily on first read from two ranges: id12147 to id12313 fill
	/// indices 0 to 166, and id13383 to id13452 fill indices 167 to 236.
	/// </summary>
	public JSONArray BonusType
	{
		get
		{
			// Returns the cached 237 entries, so the long build below runs only once per instance.
			if (_BonusType != null)
			{
				return _BonusType;
			}
			_BonusType = new JSONArray();
			// In this first range, index i reads id(12147 + i); for example, index 10 reads
			// id12157.
			_BonusType.Add(Language.listId["id12147"]);
			_BonusType.Add(Language.listId["id12148"]);
			_BonusType.Add(Language.listId["id12149"]);
			_BonusType.Add(Language.listId["id12150"]);
			_BonusType.Add(Language.listId["id12151"]);
			_BonusType.Add(Language.listId["id12152"]);
			_BonusType.Add(Language.listId["id12153"]);
			_BonusType.Add(Language.listId["id12154"]);
			_BonusType.Add(Language.listId["id12155"]);
			_BonusType.Add(Language.listId["id12156"]);
			_BonusType.Add(Language.listId["id12157"]);
			_BonusType.Add(Language.listId["id12158"]);
			_BonusType.Add(Language.listId["id12159"]);
			_BonusType.Add(Language.listId["id12160"]);
			_BonusType.Add(Language.listId["id12161"]);
			_BonusType.Add(Language.listId["id12162"]);
			_BonusType.Add(Language.listId["id12163"]);
			_BonusType.Add(Language.listId["id12164"]);
			_BonusType.Add(Language.listId["id12165"]);
			_BonusType.Add(Language.listId["id12166"]);
			_BonusType.Add(Language.listId["id12167"]);
			_BonusType.Add(Language.listId["id12168"]);
			_BonusType.Add(Language.listId["id12169"]);
			_BonusType.Add(Language.listId["id12170"]);
			_BonusType.Add(Language.listId["id12171"]);
			_BonusType.Add(Language.listId["id12172"]);
			_BonusType.Add(Language.listId["id12173"]);
			_BonusType.Add(Language.listId["id12174"]);
			_BonusType.Add(Language.listId["id12175"]);
			_BonusType.Add(Language.listId["id12176"]);
			_BonusType.Add(Language.listId["id12177"]);
			_BonusType.Add(Language.listId["id12178"]);
			_BonusType.Add(Language.listId["id12179"]);
			_BonusType.Add(Language.listId["id12180"]);
			_BonusType.Add(Language.listId["id12181"]);
			_BonusType.Add(Language.listId["id12182"]);
			_BonusType.Add(Language.listId["id12183"]);
			_BonusType.Add(Language.listId["id12184"]);
			_BonusType.Add(Language.listId["id12185"]);
			_BonusType.Add(Language.listId["id12186"]);
			_BonusType.Add(Language.listId["id12187"]);
			_BonusType.Add(Language.listId["id12188"]);
			_BonusType.Add(Language.listId["id12189"]);
			_BonusType.Add(Language.listId["id12190"]);
			_BonusType.Add(Language.listId["id12191"]);
			_BonusType.Add(Language.listId["id12192"]);
			_BonusType.Add(Language.listId["id12193"]);
			_BonusType.Add(Language.listId["id12194"]);
			_BonusType.Add(Language.listId["id12195"]);
			_BonusType.Add(Language.listId["id12196"]);
			_BonusType.Add(Language.listId["id12197"]);
			_BonusType.Add(Language.listId["id12198"]);
			_BonusType.Add(Language.listId["id12199"]);
			_BonusType.Add(Language.listId["id12200"]);
			_BonusType.Add(Language.listId["id12201"]);
			_BonusType.Add(Language.listId["id12202"]);
			_BonusType.Add(Language.listId["id12203"]);
			_BonusType.Add(Language.listId["id12204"]);
			_BonusType.Add(Language.listId["id12205"]);
			_BonusType.Add(Language.listId["id12206"]);
			_BonusType.Add(Language.listId["id12207"]);
			_BonusType.Add(Language.listId["id12208"]);
			_BonusType.Add(Language.listId["id12209"]);
			_BonusType.Add(Language.listId["id12210"]);
			_BonusType.Add(Language.listId["id12211"]);
			_BonusType.Add(Language.listId["id12212"]);
			_BonusType.Add(Language.listId["id12213"]);
			_BonusType.Add(Language.listId["id12214"]);
			_BonusType.Add(Language.listId["id12215"]);
			_BonusType.Add(Language.listId["id12216"]);
			_BonusType.Add(Language.listId["id12217"]);
			_BonusType.Add(Language.listId["id12218"]);
			_BonusType.Add(Language.listId["id12219"]);
			_BonusType.Add(Language.listId["id12220"]);
			_BonusType.Add(Language.listId["id12221"]);
			_BonusType.Add(Language.listId["id12222"]);
			_BonusType.Add(Language.listId["id12223"]);
			_BonusType.Add(Language.listId["id12224"]);
			_BonusType.Add(Language.listId["id12225"]);
			_BonusType.Add(Language.listId["id12226"]);
			_BonusType.Add(Language.listId["id12227"]);
			_BonusType.Add(Language.listId["id12228"]);
			_BonusType.Add(Language.listId["id12229"]);
			_BonusType.Add(Language.listId["id12230"]);
			_BonusType.Add(Language.listId["id12231"]);
			_BonusType.Add(Language.listId["id12232"]);
			_BonusType.Add(Language.listId["id12233"]);
			_BonusType.Add(Language.listId["id12234"]);
			_BonusType.Add(Language.listId["id12235"]);
			_BonusType.Add(Language.listId["id12236"]);
			_BonusType.Add(Language.listId["id12237"]);
			_BonusType.Add(Language.listId["id12238"]);
			_BonusType.Add(Language.listId["id12239"]);
			_BonusType.Add(Language.listId["id12240"]);
			_BonusType.Add(Language.listId["id12241"]);
			_BonusType.Add(Language.listId["id12242"]);
			_BonusType.Add(Language.listId["id12243"]);
			_BonusType.Add(Language.listId["id12244"]);
			_BonusType.Add(Language.listId["id12245"]);
			_BonusType.Add(Language.listId["id12246"]);
			_BonusType.Add(Language.listId["id12247"]);
			_BonusType.Add(Language.listId["id12248"]);
			_BonusType.Add(Language.listId["id12249"]);
			_BonusType.Add(Language.listId["id12250"]);
			_BonusType.Add(Language.listId["id12251"]);
			_BonusType.Add(Language.listId["id12252"]);
			_BonusType.Add(Language.listId["id12253"]);
			_BonusType.Add(Language.listId["id12254"]);
			_BonusType.Add(Language.listId["id12255"]);
			_BonusType.Add(Language.listId["id12256"]);
			_BonusType.Add(Language.listId["id12257"]);
			_BonusType.Add(Language.listId["id12258"]);
			_BonusType.Add(Language.listId["id12259"]);
			_BonusType.Add(Language.listId["id12260"]);
			_BonusType.Add(Language.listId["id12261"]);
			_BonusType.Add(Language.listId["id12262"]);
			_BonusType.Add(Language.listId["id12263"]);
			_BonusType.Add(Language.listId["id12264"]);
			_BonusType.Add(Language.listId["id12265"]);
			_BonusType.Add(Language.listId["id12266"]);
			_BonusType.Add(Language.listId["id12267"]);
			_BonusType.Add(Language.listId["id12268"]);
			_BonusType.Add(Language.listId["id12269"]);
			_BonusType.Add(Language.listId["id12270"]);
			_BonusType.Add(Language.listId["id12271"]);
			_BonusType.Add(Language.listId["id12272"]);
			_BonusType.Add(Language.listId["id12273"]);
			_BonusType.Add(Language.listId["id12274"]);
			_BonusType.Add(Language.listId["id12275"]);
			_BonusType.Add(Language.listId["id12276"]);
			_BonusType.Add(Language.listId["id12277"]);
			_BonusType.Add(Language.listId["id12278"]);
			_BonusType.Add(Language.listId["id12279"]);
			_BonusType.Add(Language.listId["id12280"]);
			_BonusType.Add(Language.listId["id12281"]);
			_BonusType.Add(Language.listId["id12282"]);
			_BonusType.Add(Language.listId["id12283"]);
			_BonusType.Add(Language.listId["id12284"]);
			_BonusType.Add(Language.listId["id12285"]);
			_BonusType.Add(Language.listId["id12286"]);
			_BonusType.Add(Language.listId["id12287"]);
			_BonusType.Add(Language.listId["id12288"]);
			_BonusType.Add(Language.listId["id12289"]);
			_BonusType.Add(Language.listId["id12290"]);
			_BonusType.Add(Language.listId["id12291"]);
			_BonusType.Add(Language.listId["id12292"]);
			_BonusType.Add(Language.listId["id12293"]);
			_BonusType.Add(Language.listId["id12294"]);
			_BonusType.Add(Language.listId["id12295"]);
			_BonusType.Add(Language.listId["id12296"]);
			_BonusType.Add(Language.listId["id12297"]);
			_BonusType.Add(Language.listId["id12298"]);
			_BonusType.Add(Language.listId["id12299"]);
			_BonusType.Add(Language.listId["id12300"]);
			_BonusType.Add(Language.listId["id12301"]);
			_BonusType.Add(Language.listId["id12302"]);
			_BonusType.Add(Language.listId["id12303"]);
			_BonusType.Add(Language.listId["id12304"]);
			_BonusType.Add(Language.listId["id12305"]);
			_BonusType.Add(Language.listId["id12306"]);
			_BonusType.Add(Language.listId["id12307"]);
			_BonusType.Add(Language.listId["id12308"]);
			_BonusType.Add(Language.listId["id12309"]);
			_BonusType.Add(Language.listId["id12310"]);
			_BonusType.Add(Language.listId["id12311"]);
			_BonusType.Add(Language.listId["id12312"]);
			_BonusType.Add(Language.listId["id12313"]);
			// The second range begins at index 167, after 12313 - 12147 + 1 = 167 earlier entries.
			// Here index i reads id(13383 + i - 167), so index 200 reads id13416.
			_BonusType.Add(Language.listId["id13383"]);
			_BonusType.Add(Language.listId["id13384"]);
			_BonusType.Add(Language.listId["id13385"]);
			_BonusType.Add(Language.listId["id13386"]);
			_BonusType.Add(Language.listId["id13387"]);
			_BonusType.Add(Language.listId["id13388"]);
			_BonusType.Add(Language.listId["id13389"]);
			_BonusType.Add(Language.listId["id13390"]);
			_BonusType.Add(Language.listId["id13391"]);
			_BonusType.Add(Language.listId["id13392"]);
			_BonusType.Add(Language.listId["id13393"]);
			_BonusType.Add(Language.listId["id13394"]);
			_BonusType.Add(Language.listId["id13395"]);
			_BonusType.Add(Language.listId["id13396"]);
			_BonusType.Add(Language.listId["id13397"]);
			_BonusType.Add(Language.listId["id13398"]);
			_BonusType.Add(Language.listId["id13399"]);
			_BonusType.Add(Language.listId["id13400"]);
			_BonusType.Add(Language.listId["id13401"]);
			_BonusType.Add(Language.listId["id13402"]);
			_BonusType.Add(Language.listId["id13403"]);
			_BonusType.Add(Language.listId["id13404"]);
			_BonusType.Add(Language.listId["id13405"]);
			_BonusType.Add(Language.listId["id13406"]);
			_BonusType.Add(Language.listId["id13407"]);
			_BonusType.Add(Language.listId["id13408"]);
			_BonusType.Add(Language.listId["id13409"]);
			_BonusType.Add(Language.listId["id13410"]);
			_BonusType.Add(Language.listId["id13411"]);
			_BonusType.Add(Language.listId["id13412"]);
			_BonusType.Add(Language.listId["id13413"]);
			_BonusType.Add(Language.listId["id13414"]);
			_BonusType.Add(Language.listId["id13415"]);
			_BonusType.Add(Language.listId["id13416"]);
			_BonusType.Add(Language.listId["id13417"]);
			_BonusType.Add(Language.listId["id13418"]);
			_BonusType.Add(Language.listId["id13419"]);
			_BonusType.Add(Language.listId["id13420"]);
			_BonusType.Add(Language.listId["id13421"]);
			_BonusType.Add(Language.listId["id13422"]);
			_BonusType.Add(Language.listId["id13423"]);
			_BonusType.Add(Language.listId["id13424"]);
			_BonusType.Add(Language.listId["id13425"]);
			_BonusType.Add(Language.listId["id13426"]);
			_BonusType.Add(Language.listId["id13427"]);
			_BonusType.Add(Language.listId["id13428"]);
			_BonusType.Add(Language.listId["id13429"]);
			_BonusType.Add(Language.listId["id13430"]);
			_BonusType.Add(Language.listId["id13431"]);
			_BonusType.Add(Language.listId["id13432"]);
			_BonusType.Add(Language.listId["id13433"]);
			_BonusType.Add(Language.listId["id13434"]);
			_BonusType.Add(Language.listId["id13435"]);
			_BonusType.Add(Language.listId["id13436"]);
			_BonusType.Add(Language.listId["id13437"]);
			_BonusType.Add(Language.listId["id13438"]);
			_BonusType.Add(Language.listId["id13439"]);
			_BonusType.Add(Language.listId["id13440"]);
			_BonusType.Add(Language.listId["id13441"]);
			_BonusType.Add(Language.listId["id13442"]);
			_BonusType.Add(Language.listId["id13443"]);
			_BonusType.Add(Language.listId["id13444"]);
			_BonusType.Add(Language.listId["id13445"]);
			_BonusType.Add(Language.listId["id13446"]);
			_BonusType.Add(Language.listId["id13447"]);
			_BonusType.Add(Language.listId["id13448"]);
			_BonusType.Add(Language.listId["id13449"]);
			_BonusType.Add(Language.listId["id13450"]);
			_BonusType.Add(Language.listId["id13451"]);
			_BonusType.Add(Language.listId["id13452"]);
			// Final count is 167 + 70 = 237, with 13452 - 13383 + 1 = 70 in the second range.
			// Append new keys after id13452 so that the existing indices stay stable.
			return _BonusType;
		}
	}
}
