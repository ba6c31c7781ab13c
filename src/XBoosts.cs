/*
 * Supplies the localized text for the boosts screens by reading keys from the shared
 * Language.listId table. The single-string properties look up their key again on every read. The
 * four JSONArray properties each fill an array once, keep it in a private field, and return that
 * same array on every later call. The three long arrays hold 99 entries each and the city-skin
 * array holds seven, so any position in one long array is also a valid position in the other two.
 * No getter checks that a key exists; what a missing key yields is up to Language.listId itself.
 */
using SimpleJson;

/// <summary>
/// The only state is the four cached arrays, and they are instance fields, so each XBoosts object
/// builds and keeps its own copies.
/// </summary>
public class XBoosts
{
			/// <summary>
			/// Null until ActiveBoostsCitySkins is first read; after that it holds the seven-entry
			/// array the getter built.
			/// </summary>
			private JSONArray _ActiveBoostsCitySkins;

	/// <summary>
	/// Null until BoostsDescription is first read; after that it holds that getter's 99-entry
	/// array.
	/// </summary>
	private JSONArray _BoostsDescription;

	/// <summary>
	/// Null until BoostsName is first read; after that it holds that getter's 99-entry array.
	/// </summary>
	private JSONArray _BoostsName;

	/// <summary>
	/// Null until ActiveBoostsDescription is first read; after that it holds that getter's 99-entry
	/// array.
	/// </summary>
	private JSONArray _ActiveBoostsDescription;

	/// <summary>
	/// Each of these expression-bodied properties indexes Language.listId on every access and casts
	/// the entry to string, so it always shows the table's current contents. The cached arrays
	/// below keep whatever entries were present when they were first built.
	/// </summary>
	public string WinNameProductionMetal => (string)Language.listId["id955"];

	public string WinNameProductionSilver => (string)Language.listId["id957"];

	public string WinNameProductionStone => (string)Language.listId["id956"];

	public string WinNameUsageResourceFood => (string)Language.listId["id961"];

	public string WinNameNonAgression => (string)Language.listId["id960"];

	/// <summary>
	/// Like the window titles around it, this message is looked up fresh on each read; it is not
	/// stored in any of the cached arrays.
	/// </summary>
	public string YouHaveActiveBoostOfThisCategory => (string)Language.listId["id1089"];

	public string WinNameDefenceIncrease => (string)Language.listId["id958"];

	public string WinNameHeroXp => (string)Language.listId["id959"];

	public string WinNameProductionWood => (string)Language.listId["id953"];

	public string BoostsWinName => (string)Language.listId["id978"];

	public string WinNameAttackIncrease => (string)Language.listId["id952"];

	public string BoostIsActivated => (string)Language.listId["id1202"];

	public string WinNameProductionFood => (string)Language.listId["id954"];

	public string YouSureYouWantToActivateNewBoost => (string)Language.listId["id1090"];

	/// <summary>
	/// Lazily built list of seven entries, keyed id11384 through id11390 in order, so position 0
	/// reads id11384 and position 6 reads id11390.
	/// </summary>
	public JSONArray ActiveBoostsCitySkins
	{
		get
		{
			// A non-null field means the array was already built, so the lookups are skipped and
			// the same instance is returned.
			if (_ActiveBoostsCitySkins != null)
			{
				return _ActiveBoostsCitySkins;
			}
			// The field is assigned before any entry is added. If a lookup below throws, the field
			// stays non-null with only the entries added so far, and later calls return that
			// shorter array without trying again.
			_ActiveBoostsCitySkins = new JSONArray();
			_ActiveBoostsCitySkins.Add(Language.listId["id11384"]);
			_ActiveBoostsCitySkins.Add(Language.listId["id11385"]);
			_ActiveBoostsCitySkins.Add(Language.listId["id11386"]);
			_ActiveBoostsCitySkins.Add(Language.listId["id11387"]);
			_ActiveBoostsCitySkins.Add(Language.listId["id11388"]);
			_ActiveBoostsCitySkins.Add(Language.listId["id11389"]);
			_ActiveBoostsCitySkins.Add(Language.listId["id11390"]);
			// Callers get the cached reference itself, so an Add or Remove done by one caller is
			// seen by every later caller on this instance.
			return _ActiveBoostsCitySkins;
		}
	}

	/// <summary>
	/// Lazily built list of 99 entries. Position in the array is the only link between an entry and
	/// anything else, so the order of the Add calls below must be kept.
	/// </summary>
	public JSONArray BoostsDescription
	{
		get
		{
			// Returns the cached array on every call after the first, with no new lookups.
			if (_BoostsDescription != null)
			{
				return _BoostsDescription;
			}
			// The field is set before it is filled. A failing lookup therefore leaves a partly
			// filled array cached for later calls.
			_BoostsDescription = new JSONArray();
			// Positions 0 to 10 use the consecutive keys id844 to id854.
			_BoostsDescription.Add(Language.listId["id844"]);
			_BoostsDescription.Add(Language.listId["id845"]);
			_BoostsDescription.Add(Language.listId["id846"]);
			_BoostsDescription.Add(Language.listId["id847"]);
			_BoostsDescription.Add(Language.listId["id848"]);
			_BoostsDescription.Add(Language.listId["id849"]);
			_BoostsDescription.Add(Language.listId["id850"]);
			_BoostsDescription.Add(Language.listId["id851"]);
			_BoostsDescription.Add(Language.listId["id852"]);
			_BoostsDescription.Add(Language.listId["id853"]);
			_BoostsDescription.Add(Language.listId["id854"]);
			// Position 11 is id1923 and position 12 is id3140. Each is a single key outside any
			// consecutive run.
			_BoostsDescription.Add(Language.listId["id1923"]);
			_BoostsDescription.Add(Language.listId["id3140"]);
			// Positions 13 to 36 use id5634 to id5657, which is 24 keys.
			_BoostsDescription.Add(Language.listId["id5634"]);
			_BoostsDescription.Add(Language.listId["id5635"]);
			_BoostsDescription.Add(Language.listId["id5636"]);
			_BoostsDescription.Add(Language.listId["id5637"]);
			_BoostsDescription.Add(Language.listId["id5638"]);
			_BoostsDescription.Add(Language.listId["id5639"]);
			_BoostsDescription.Add(Language.listId["id5640"]);
			_BoostsDescription.Add(Language.listId["id5641"]);
			_BoostsDescription.Add(Language.listId["id5642"]);
			_BoostsDescription.Add(Language.listId["id5643"]);
			_BoostsDescription.Add(Language.listId["id5644"]);
			_BoostsDescription.Add(Language.listId["id5645"]);
			_BoostsDescription.Add(Language.listId["id5646"]);
			_BoostsDescription.Add(Language.listId["id5647"]);
			_BoostsDescription.Add(Language.listId["id5648"]);
			_BoostsDescription.Add(Language.listId["id5649"]);
			_BoostsDescription.Add(Language.listId["id5650"]);
			_BoostsDescription.Add(Language.listId["id5651"]);
			_BoostsDescription.Add(Language.listId["id5652"]);
			_BoostsDescription.Add(Language.listId["id5653"]);
			_BoostsDescription.Add(Language.listId["id5654"]);
			_BoostsDescription.Add(Language.listId["id5655"]);
			_BoostsDescription.Add(Language.listId["id5656"]);
			_BoostsDescription.Add(Language.listId["id5657"]);
			// Positions 37 to 51 use id6419 to id6433, which is 15 keys. BoostsName and
			// ActiveBoostsDescription use 16 consecutive keys for positions 37 to 52, so this
			// array makes up the difference with one more key.
			_BoostsDescription.Add(Language.listId["id6419"]);
			_BoostsDescription.Add(Language.listId["id6420"]);
			_BoostsDescription.Add(Language.listId["id6421"]);
			_BoostsDescription.Add(Language.listId["id6422"]);
			_BoostsDescription.Add(Language.listId["id6423"]);
			_BoostsDescription.Add(Language.listId["id6424"]);
			_BoostsDescription.Add(Language.listId["id6425"]);
			_BoostsDescription.Add(Language.listId["id6426"]);
			_BoostsDescription.Add(Language.listId["id6427"]);
			_BoostsDescription.Add(Language.listId["id6428"]);
			_BoostsDescription.Add(Language.listId["id6429"]);
			_BoostsDescription.Add(Language.listId["id6430"]);
			_BoostsDescription.Add(Language.listId["id6431"]);
			_BoostsDescription.Add(Language.listId["id6432"]);
			_BoostsDescription.Add(Language.listId["id6433"]);
			// Position 52 is the single key id8119. It keeps this array at the same 99-entry
			// length as the other two.
			_BoostsDescription.Add(Language.listId["id8119"]);
			// Positions 53 to 65 use id12575 to id12587, which is 13 keys.
			_BoostsDescription.Add(Language.listId["id12575"]);
			_BoostsDescription.Add(Language.listId["id12576"]);
			_BoostsDescription.Add(Language.listId["id12577"]);
			_BoostsDescription.Add(Language.listId["id12578"]);
			_BoostsDescription.Add(Language.listId["id12579"]);
			_BoostsDescription.Add(Language.listId["id12580"]);
			_BoostsDescription.Add(Language.listId["id12581"]);
			_BoostsDescription.Add(Language.listId["id12582"]);
			_BoostsDescription.Add(Language.listId["id12583"]);
			_BoostsDescription.Add(Language.listId["id12584"]);
			_BoostsDescription.Add(Language.listId["id12585"]);
			_BoostsDescription.Add(Language.listId["id12586"]);
			_BoostsDescription.Add(Language.listId["id12587"]);
			// Positions 66 to 82 use id12777 to id12793, which is 17 keys.
			_BoostsDescription.Add(Language.listId["id12777"]);
			_BoostsDescription.Add(Language.listId["id12778"]);
			_BoostsDescription.Add(Language.listId["id12779"]);
			_BoostsDescription.Add(Language.listId["id12780"]);
			_BoostsDescription.Add(Language.listId["id12781"]);
			_BoostsDescription.Add(Language.listId["id12782"]);
			_BoostsDescription.Add(Language.listId["id12783"]);
			_BoostsDescription.Add(Language.listId["id12784"]);
			_BoostsDescription.Add(Language.listId["id12785"]);
			_BoostsDescription.Add(Language.listId["id12786"]);
			_BoostsDescription.Add(Language.listId["id12787"]);
			_BoostsDescription.Add(Language.listId["id12788"]);
			_BoostsDescription.Add(Language.listId["id12789"]);
			_BoostsDescription.Add(Language.listId["id12790"]);
			_BoostsDescription.Add(Language.listId["id12791"]);
			_BoostsDescription.Add(Language.listId["id12792"]);
			_BoostsDescription.Add(Language.listId["id12793"]);
			// Positions 83 to 98 use id13143 to id13158, which is 16 keys. They end the list at 99
			// entries.
			_BoostsDescription.Add(Language.listId["id13143"]);
			_BoostsDescription.Add(Language.listId["id13144"]);
			_BoostsDescription.Add(Language.listId["id13145"]);
			_BoostsDescription.Add(Language.listId["id13146"]);
			_BoostsDescription.Add(Language.listId["id13147"]);
			_BoostsDescription.Add(Language.listId["id13148"]);
			_BoostsDescription.Add(Language.listId["id13149"]);
			_BoostsDescription.Add(Language.listId["id13150"]);
			_BoostsDescription.Add(Language.listId["id13151"]);
			_BoostsDescription.Add(Language.listId["id13152"]);
			_BoostsDescription.Add(Language.listId["id13153"]);
			_BoostsDescription.Add(Language.listId["id13154"]);
			_BoostsDescription.Add(Language.listId["id13155"]);
			_BoostsDescription.Add(Language.listId["id13156"]);
			_BoostsDescription.Add(Language.listId["id13157"]);
			_BoostsDescription.Add(Language.listId["id13158"]);
			// Inserting or removing an Add anywhere above shifts every later position by one. Any
			// code that reads this array by index would then get a different entry.
			return _BoostsDescription;
		}
	}

	/// <summary>
	/// Lazily built list of 99 entries with the same block layout as the other long arrays. For
	/// example, position 0 is id833 here, id844 in BoostsDescription and id979 in
	/// ActiveBoostsDescription.
	/// </summary>
	public JSONArray BoostsName
	{
		get
		{
			// After the first call this returns the cached array, and every lookup below is
			// skipped.
			if (_BoostsName != null)
			{
				return _BoostsName;
			}
			// As in the other getters, the field is set before filling. A lookup that throws
			// leaves a partial array cached.
			_BoostsName = new JSONArray();
			// Positions 0 to 10 use id833 to id843.
			_BoostsName.Add(Language.listId["id833"]);
			_BoostsName.Add(Language.listId["id834"]);
			_BoostsName.Add(Language.listId["id835"]);
			_BoostsName.Add(Language.listId["id836"]);
			_BoostsName.Add(Language.listId["id837"]);
			_BoostsName.Add(Language.listId["id838"]);
			_BoostsName.Add(Language.listId["id839"]);
			_BoostsName.Add(Language.listId["id840"]);
			_BoostsName.Add(Language.listId["id841"]);
			_BoostsName.Add(Language.listId["id842"]);
			_BoostsName.Add(Language.listId["id843"]);
			// Position 11 is id1924 and position 12 is id3141. At those positions
			// BoostsDescription has id1923 and id3140, and ActiveBoostsDescription has id1922 and
			// id3139.
			_BoostsName.Add(Language.listId["id1924"]);
			_BoostsName.Add(Language.listId["id3141"]);
			// Positions 13 to 36 use id5658 to id5681, which is 24 keys.
			_BoostsName.Add(Language.listId["id5658"]);
			_BoostsName.Add(Language.listId["id5659"]);
			_BoostsName.Add(Language.listId["id5660"]);
			_BoostsName.Add(Language.listId["id5661"]);
			_BoostsName.Add(Language.listId["id5662"]);
			_BoostsName.Add(Language.listId["id5663"]);
			_BoostsName.Add(Language.listId["id5664"]);
			_BoostsName.Add(Language.listId["id5665"]);
			_BoostsName.Add(Language.listId["id5666"]);
			_BoostsName.Add(Language.listId["id5667"]);
			_BoostsName.Add(Language.listId["id5668"]);
			_BoostsName.Add(Language.listId["id5669"]);
			_BoostsName.Add(Language.listId["id5670"]);
			_BoostsName.Add(Language.listId["id5671"]);
			_BoostsName.Add(Language.listId["id5672"]);
			_BoostsName.Add(Language.listId["id5673"]);
			_BoostsName.Add(Language.listId["id5674"]);
			_BoostsName.Add(Language.listId["id5675"]);
			_BoostsName.Add(Language.listId["id5676"]);
			_BoostsName.Add(Language.listId["id5677"]);
			_BoostsName.Add(Language.listId["id5678"]);
			_BoostsName.Add(Language.listId["id5679"]);
			_BoostsName.Add(Language.listId["id5680"]);
			_BoostsName.Add(Language.listId["id5681"]);
			// Positions 37 to 52 use id8120 to id8135, which is 16 keys. For example, position 37
			// reads id8120 here, id6419 in BoostsDescription and id8136 in
			// ActiveBoostsDescription.
			_BoostsName.Add(Language.listId["id8120"]);
			_BoostsName.Add(Language.listId["id8121"]);
			_BoostsName.Add(Language.listId["id8122"]);
			_BoostsName.Add(Language.listId["id8123"]);
			_BoostsName.Add(Language.listId["id8124"]);
			_BoostsName.Add(Language.listId["id8125"]);
			_BoostsName.Add(Language.listId["id8126"]);
			_BoostsName.Add(Language.listId["id8127"]);
			_BoostsName.Add(Language.listId["id8128"]);
			_BoostsName.Add(Language.listId["id8129"]);
			_BoostsName.Add(Language.listId["id8130"]);
			_BoostsName.Add(Language.listId["id8131"]);
			_BoostsName.Add(Language.listId["id8132"]);
			_BoostsName.Add(Language.listId["id8133"]);
			_BoostsName.Add(Language.listId["id8134"]);
			_BoostsName.Add(Language.listId["id8135"]);
			// Positions 53 to 65 use id12588 to id12600, which is 13 keys.
			_BoostsName.Add(Language.listId["id12588"]);
			_BoostsName.Add(Language.listId["id12589"]);
			_BoostsName.Add(Language.listId["id12590"]);
			_BoostsName.Add(Language.listId["id12591"]);
			_BoostsName.Add(Language.listId["id12592"]);
			_BoostsName.Add(Language.listId["id12593"]);
			_BoostsName.Add(Language.listId["id12594"]);
			_BoostsName.Add(Language.listId["id12595"]);
			_BoostsName.Add(Language.listId["id12596"]);
			_BoostsName.Add(Language.listId["id12597"]);
			_BoostsName.Add(Language.listId["id12598"]);
			_BoostsName.Add(Language.listId["id12599"]);
			_BoostsName.Add(Language.listId["id12600"]);
			// Positions 66 to 82 use id12794 to id12810, which is 17 keys.
			_BoostsName.Add(Language.listId["id12794"]);
			_BoostsName.Add(Language.listId["id12795"]);
			_BoostsName.Add(Language.listId["id12796"]);
			_BoostsName.Add(Language.listId["id12797"]);
			_BoostsName.Add(Language.listId["id12798"]);
			_BoostsName.Add(Language.listId["id12799"]);
			_BoostsName.Add(Language.listId["id12800"]);
			_BoostsName.Add(Language.listId["id12801"]);
			_BoostsName.Add(Language.listId["id12802"]);
			_BoostsName.Add(Language.listId["id12803"]);
			_BoostsName.Add(Language.listId["id12804"]);
			_BoostsName.Add(Language.listId["id12805"]);
			_BoostsName.Add(Language.listId["id12806"]);
			_BoostsName.Add(Language.listId["id12807"]);
			_BoostsName.Add(Language.listId["id12808"]);
			_BoostsName.Add(Language.listId["id12809"]);
			_BoostsName.Add(Language.listId["id12810"]);
			// Positions 83 to 98 use id13159 to id13174, which is 16 keys. They bring the total to
			// 99.
			_BoostsName.Add(Language.listId["id13159"]);
			_BoostsName.Add(Language.listId["id13160"]);
			_BoostsName.Add(Language.listId["id13161"]);
			_BoostsName.Add(Language.listId["id13162"]);
			_BoostsName.Add(Language.listId["id13163"]);
			_BoostsName.Add(Language.listId["id13164"]);
			_BoostsName.Add(Language.listId["id13165"]);
			_BoostsName.Add(Language.listId["id13166"]);
			_BoostsName.Add(Language.listId["id13167"]);
			_BoostsName.Add(Language.listId["id13168"]);
			_BoostsName.Add(Language.listId["id13169"]);
			_BoostsName.Add(Language.listId["id13170"]);
			_BoostsName.Add(Language.listId["id13171"]);
			_BoostsName.Add(Language.listId["id13172"]);
			_BoostsName.Add(Language.listId["id13173"]);
			_BoostsName.Add(Language.listId["id13174"]);
			// Changing the count or order here without the same change in the other two long
			// arrays breaks their equal length. Code that reads all three at one index could then
			// go out of range or pair unrelated entries.
			return _BoostsName;
		}
	}

	/// <summary>
	/// Lazily built list of 99 entries that follows the same position layout as BoostsName and
	/// BoostsDescription.
	/// </summary>
	public JSONArray ActiveBoostsDescription
	{
		get
		{
			// Later calls return the cached array, so a language reload after the first call is
			// not reflected here.
			if (_ActiveBoostsDescription != null)
			{
				return _ActiveBoostsDescription;
			}
			// The field is assigned before filling, so a failing lookup leaves a shorter array
			// cached for later calls.
			_ActiveBoostsDescription = new JSONArray();
			// Positions 0 to 10 use id979 to id989.
			_ActiveBoostsDescription.Add(Language.listId["id979"]);
			_ActiveBoostsDescription.Add(Language.listId["id980"]);
			_ActiveBoostsDescription.Add(Language.listId["id981"]);
			_ActiveBoostsDescription.Add(Language.listId["id982"]);
			_ActiveBoostsDescription.Add(Language.listId["id983"]);
			_ActiveBoostsDescription.Add(Language.listId["id984"]);
			_ActiveBoostsDescription.Add(Language.listId["id985"]);
			_ActiveBoostsDescription.Add(Language.listId["id986"]);
			_ActiveBoostsDescription.Add(Language.listId["id987"]);
			_ActiveBoostsDescription.Add(Language.listId["id988"]);
			_ActiveBoostsDescription.Add(Language.listId["id989"]);
			// Position 11 is id1922 and position 12 is id3139.
			_ActiveBoostsDescription.Add(Language.listId["id1922"]);
			_ActiveBoostsDescription.Add(Language.listId["id3139"]);
			// Positions 13 to 36 use id5610 to id5633, which is 24 keys.
			_ActiveBoostsDescription.Add(Language.listId["id5610"]);
			_ActiveBoostsDescription.Add(Language.listId["id5611"]);
			_ActiveBoostsDescription.Add(Language.listId["id5612"]);
			_ActiveBoostsDescription.Add(Language.listId["id5613"]);
			_ActiveBoostsDescription.Add(Language.listId["id5614"]);
			_ActiveBoostsDescription.Add(Language.listId["id5615"]);
			_ActiveBoostsDescription.Add(Language.listId["id5616"]);
			_ActiveBoostsDescription.Add(Language.listId["id5617"]);
			_ActiveBoostsDescription.Add(Language.listId["id5618"]);
			_ActiveBoostsDescription.Add(Language.listId["id5619"]);
			_ActiveBoostsDescription.Add(Language.listId["id5620"]);
			_ActiveBoostsDescription.Add(Language.listId["id5621"]);
			_ActiveBoostsDescription.Add(Language.listId["id5622"]);
			_ActiveBoostsDescription.Add(Language.listId["id5623"]);
			_ActiveBoostsDescription.Add(Language.listId["id5624"]);
			_ActiveBoostsDescription.Add(Language.listId["id5625"]);
			_ActiveBoostsDescription.Add(Language.listId["id5626"]);
			_ActiveBoostsDescription.Add(Language.listId["id5627"]);
			_ActiveBoostsDescription.Add(Language.listId["id5628"]);
			_ActiveBoostsDescription.Add(Language.listId["id5629"]);
			_ActiveBoostsDescription.Add(Language.listId["id5630"]);
			_ActiveBoostsDescription.Add(Language.listId["id5631"]);
			_ActiveBoostsDescription.Add(Language.listId["id5632"]);
			_ActiveBoostsDescription.Add(Language.listId["id5633"]);
			// Positions 37 to 52 use id8136 to id8151, which is 16 keys.
			_ActiveBoostsDescription.Add(Language.listId["id8136"]);
			_ActiveBoostsDescription.Add(Language.listId["id8137"]);
			_ActiveBoostsDescription.Add(Language.listId["id8138"]);
			_ActiveBoostsDescription.Add(Language.listId["id8139"]);
			_ActiveBoostsDescription.Add(Language.listId["id8140"]);
			_ActiveBoostsDescription.Add(Language.listId["id8141"]);
			_ActiveBoostsDescription.Add(Language.listId["id8142"]);
			_ActiveBoostsDescription.Add(Language.listId["id8143"]);
			_ActiveBoostsDescription.Add(Language.listId["id8144"]);
			_ActiveBoostsDescription.Add(Language.listId["id8145"]);
			_ActiveBoostsDescription.Add(Language.listId["id8146"]);
			_ActiveBoostsDescription.Add(Language.listId["id8147"]);
			_ActiveBoostsDescription.Add(Language.listId["id8148"]);
			_ActiveBoostsDescription.Add(Language.listId["id8149"]);
			_ActiveBoostsDescription.Add(Language.listId["id8150"]);
			_ActiveBoostsDescription.Add(Language.listId["id8151"]);
			// Positions 53 to 65 use id12562 to id12574, which is 13 keys.
			_ActiveBoostsDescription.Add(Language.listId["id12562"]);
			_ActiveBoostsDescription.Add(Language.listId["id12563"]);
			_ActiveBoostsDescription.Add(Language.listId["id12564"]);
			_ActiveBoostsDescription.Add(Language.listId["id12565"]);
			_ActiveBoostsDescription.Add(Language.listId["id12566"]);
			_ActiveBoostsDescription.Add(Language.listId["id12567"]);
			_ActiveBoostsDescription.Add(Language.listId["id12568"]);
			_ActiveBoostsDescription.Add(Language.listId["id12569"]);
			_ActiveBoostsDescription.Add(Language.listId["id12570"]);
			_ActiveBoostsDescription.Add(Language.listId["id12571"]);
			_ActiveBoostsDescription.Add(Language.listId["id12572"]);
			_ActiveBoostsDescription.Add(Language.listId["id12573"]);
			_ActiveBoostsDescription.Add(Language.listId["id12574"]);
			// Positions 66 to 82 use id12760 to id12776, which is 17 keys.
			_ActiveBoostsDescription.Add(Language.listId["id12760"]);
			_ActiveBoostsDescription.Add(Language.listId["id12761"]);
			_ActiveBoostsDescription.Add(Language.listId["id12762"]);
			_ActiveBoostsDescription.Add(Language.listId["id12763"]);
			_ActiveBoostsDescription.Add(Language.listId["id12764"]);
			_ActiveBoostsDescription.Add(Language.listId["id12765"]);
			_ActiveBoostsDescription.Add(Language.listId["id12766"]);
			_ActiveBoostsDescription.Add(Language.listId["id12767"]);
			_ActiveBoostsDescription.Add(Language.listId["id12768"]);
			_ActiveBoostsDescription.Add(Language.listId["id12769"]);
			_ActiveBoostsDescription.Add(Language.listId["id12770"]);
			_ActiveBoostsDescription.Add(Language.listId["id12771"]);
			_ActiveBoostsDescription.Add(Language.listId["id12772"]);
			_ActiveBoostsDescription.Add(Language.listId["id12773"]);
			_ActiveBoostsDescription.Add(Language.listId["id12774"]);
			_ActiveBoostsDescription.Add(Language.listId["id12775"]);
			_ActiveBoostsDescription.Add(Language.listId["id12776"]);
			// Positions 83 to 98 use id13127 to id13142, which is 16 keys. The final entry sits at
			// index 98, as in the other two long arrays.
			_ActiveBoostsDescription.Add(Language.listId["id13127"]);
			_ActiveBoostsDescription.Add(Language.listId["id13128"]);
			_ActiveBoostsDescription.Add(Language.listId["id13129"]);
			_ActiveBoostsDescription.Add(Language.listId["id13130"]);
			_ActiveBoostsDescription.Add(Language.listId["id13131"]);
			_ActiveBoostsDescription.Add(Language.listId["id13132"]);
			_ActiveBoostsDescription.Add(Language.listId["id13133"]);
			_ActiveBoostsDescription.Add(Language.listId["id13134"]);
			_ActiveBoostsDescription.Add(Language.listId["id13135"]);
			_ActiveBoostsDescription.Add(Language.listId["id13136"]);
			_ActiveBoostsDescription.Add(Language.listId["id13137"]);
			_ActiveBoostsDescription.Add(Language.listId["id13138"]);
			_ActiveBoostsDescription.Add(Language.listId["id13139"]);
			_ActiveBoostsDescription.Add(Language.listId["id13140"]);
			_ActiveBoostsDescription.Add(Language.listId["id13141"]);
			_ActiveBoostsDescription.Add(Language.listId["id13142"]);
			// Returns the shared cached instance, so changes a caller makes to it are seen by
			// every later caller on this object.
			return _ActiveBoostsDescription;
		}
	}
}
