/*
 * Supplies localized text strings, each read by a fixed key from the shared Language.listId table,
 * with JSONArray coming from SimpleJson. Almost every member is a getter that repeats its lookup
 * on each read and keeps nothing. Statistics_List is the exception: it builds a JSONArray of
 * localized labels once per instance, caches it in a private field and returns that same array on
 * every later read. The plain strings and the list do not depend on each other or on any order of
 * calls.
 */
using UnityEngine;
using SimpleJson;

/// <summary>
/// The only state is the cached statistics array, so separate instances each build and keep their
/// own array, while the plain string getters behave the same on any instance.
/// </summary>
public class XInformation_AboutOtherPlayers_Dialog
{
	/// <summary>
	/// Slot_Helmet and the other Slot_ properties read id2202 to id2207; in key order these are
	/// Decoration1, Decoration2, Helmet, Armor, Weapon and Boots.
	/// </summary>
	public string Slot_Helmet{ get { return Language.listId["id2204"]; } }
	public string StatisticsOfBattles{ get { return Language.listId["id1770"]; } }
	/// <summary>
	/// Tab_Player, Tab_Hero and Tab_Mail read the consecutive keys id2166, id2167 and id2168.
	/// </summary>
	public string Tab_Player{ get { return Language.listId["id2166"]; } }
	/// <summary>
	/// Wins, Defeats, SuccessfulAttacks and UnsuccessfulAttacks read consecutive keys id2176 to
	/// id2179, right after Statistics at id2175. The ranking, destroyed-forces and ratio labels
	/// follow at id2180 to id2185.
	/// </summary>
	public string Wins{ get { return Language.listId["id2176"]; } }
	public string SuccessfulAttacks{ get { return Language.listId["id2178"]; } }
	public string Statistics{ get { return Language.listId["id2175"]; } }
	/// <summary>
	/// ArmyBlockStats, MainBlockStats and BattleBlockStats read id7709, id7707 and id7708, and
	/// WasInGame reads id7722. These lie apart from the id21xx keys most neighbours use.
	/// </summary>
	public string ArmyBlockStats{ get { return Language.listId["id7709"]; } }
	public string Defeats{ get { return Language.listId["id2177"]; } }
	/// <summary>
	/// The block and deblock texts run in key order from id2196 to id2201. BlockPlayer, this
	/// explanation and the blocking confirmation come first, then DeblockPlayer, its explanation
	/// and its confirmation.
	/// </summary>
	public string BlockedPlayerWontSendYouLettersAndYouWontSeeHisChatMessages{ get { return Language.listId["id2197"]; } }
	public string YouSureYouWantToBlockThisPlayer{ get { return Language.listId["id2198"]; } }
	public string BlockPlayer{ get { return Language.listId["id2196"]; } }
	public string WasInGame{ get { return Language.listId["id7722"]; } }
	public string IfYouDeblockPlayerYouWillSeeHisMessagesAgainInChatAndReceiveLettersFromHim{ get { return Language.listId["id2200"]; } }
	/// <summary>
	/// AddContact, City, Alliance, Power and VipStatus run from id2170 to id2174, while Name and
	/// CommentContact sit apart at id2193 and id2194.
	/// </summary>
	public string Alliance{ get { return Language.listId["id2172"]; } }
	public string DestroyedForces{ get { return Language.listId["id2182"]; } }
	public string Slot_Decoration1{ get { return Language.listId["id2202"]; } }
	public string RatioKillsDeaths{ get { return Language.listId["id2183"]; } }
	public string Slot_Armor{ get { return Language.listId["id2205"]; } }
	public string DeblockPlayer{ get { return Language.listId["id2199"]; } }
	public string Tab_Mail{ get { return Language.listId["id2168"]; } }
	public string PositionsInRankings{ get { return Language.listId["id2180"]; } }
	public string Slot_Boots{ get { return Language.listId["id2207"]; } }
	public string RatioWinsDefeats{ get { return Language.listId["id2184"]; } }
	public string Tab_Hero{ get { return Language.listId["id2167"]; } }
	/// <summary>
	/// Misc (id1771) and Miscellanea (id2185) are different keys and may hold different text. The
	/// same is true of Statistics (id2175) and StatisticsOfBattles (id1770).
	/// </summary>
	public string Misc{ get { return Language.listId["id1771"]; } }
	public string MainBlockStats{ get { return Language.listId["id7707"]; } }
	public string Power{ get { return Language.listId["id2173"]; } }
	public string AddContact{ get { return Language.listId["id2170"]; } }
	public string CommentContact{ get { return Language.listId["id2194"]; } }
	public string City{ get { return Language.listId["id2171"]; } }
	public string PositionsInRankings_Power{ get { return Language.listId["id2181"]; } }
	public string YouSureYouWantToDeblockThisPlayer{ get { return Language.listId["id2201"]; } }
	public string Slot_Weapon{ get { return Language.listId["id2206"]; } }
	public string VipStatus{ get { return Language.listId["id2174"]; } }
	public string UnsuccessfulAttacks{ get { return Language.listId["id2179"]; } }
	public string Name{ get { return Language.listId["id2193"]; } }
	public string BattleBlockStats{ get { return Language.listId["id7708"]; } }
	public string Miscellanea{ get { return Language.listId["id2185"]; } }
	public string Slot_Decoration2{ get { return Language.listId["id2203"]; } }
	/// <summary>
	/// Stays null until Statistics_List is first read; from then on it holds that array for the
	/// life of the instance, and nothing here resets it. It is assigned before any entry is added,
	/// so an exception from a lookup partway through leaves a partly filled array here. Later reads
	/// then return that array without retrying.
	/// </summary>
	private JSONArray _Statistics_List;
	/// <summary>
	/// The first read fills the array in a fixed order: the 168 keys id5344 through id5511, then
	/// id8118, then id8154 through id8160, 176 entries in all. Position therefore fixes the key:
	/// index 0 is id5344, index 167 is id5511, index 168 is id8118 and index 170 is id8155. Later
	/// reads return the same array without new lookups, so the text from the first read stays even
	/// if Language.listId changes, and a caller that edits the array changes it for every later
	/// reader.
	/// </summary>
	public JSONArray Statistics_List{ get {if(_Statistics_List != null) return _Statistics_List; _Statistics_List = new JSONArray(); _Statistics_List.Add(Language.listId["id5344"]); _Statistics_List.Add(Language.listId["id5345"]); _Statistics_List.Add(Language.listId["id5346"]); _Statistics_List.Add(Language.listId["id5347"]); _Statistics_List.Add(Language.listId["id5348"]); _Statistics_List.Add(Language.listId["id5349"]); _Statistics_List.Add(Language.listId["id5350"]); _Statistics_List.Add(Language.listId["id5351"]); _Statistics_List.Add(Language.listId["id5352"]); _Statistics_List.Add(Language.listId["id5353"]); _Statistics_List.Add(Language.listId["id5354"]); _Statistics_List.Add(Language.listId["id5355"]); _Statistics_List.Add(Language.listId["id5356"]); _Statistics_List.Add(Language.listId["id5357"]); _Statistics_List.Add(Language.listId["id5358"]); _Statistics_List.Add(Language.listId["id5359"]); _Statistics_List.Add(Language.listId["id5360"]); _Statistics_List.Add(Language.listId["id5361"]); _Statistics_List.Add(Language.listId["id5362"]); _Statistics_List.Add(Language.listId["id5363"]); _Statistics_List.Add(Language.listId["id5364"]); _Statistics_List.Add(Language.listId["id5365"]); _Statistics_List.Add(Language.listId["id5366"]); _Statistics_List.Add(Language.listId["id5367"]); _Statistics_List.Add(Language.listId["id5368"]); _Statistics_List.Add(Language.listId["id5369"]); _Statistics_List.Add(Language.listId["id5370"]); _Statistics_List.Add(Language.listId["id5371"]); _Statistics_List.Add(Language.listId["id5372"]); _Statistics_List.Add(Language.listId["id5373"]); _Statistics_List.Add(Language.listId["id5374"]); _Statistics_List.Add(Language.listId["id5375"]); _Statistics_List.Add(Language.listId["id5376"]); _Statistics_List.Add(Language.listId["id5377"]); _Statistics_List.Add(Language.listId["id5378"]); _Statistics_List.Add(Language.listId["id5379"]); _Statistics_List.Add(Language.listId["id5380"]); _Statistics_List.Add(Language.listId["id5381"]); _Statistics_List.Add(Language.listId["id5382"]); _Statistics_List.Add(Language.listId["id5383"]); _Statistics_List.Add(Language.listId["id5384"]); _Statistics_List.Add(Language.listId["id5385"]); _Statistics_List.Add(Language.listId["id5386"]); _Statistics_List.Add(Language.listId["id5387"]); _Statistics_List.Add(Language.listId["id5388"]); _Statistics_List.Add(Language.listId["id5389"]); _Statistics_List.Add(Language.listId["id5390"]); _Statistics_List.Add(Language.listId["id5391"]); _Statistics_List.Add(Language.listId["id5392"]); _Statistics_List.Add(Language.listId["id5393"]); _Statistics_List.Add(Language.listId["id5394"]); _Statistics_List.Add(Language.listId["id5395"]); _Statistics_List.Add(Language.listId["id5396"]); _Statistics_List.Add(Language.listId["id5397"]); _Statistics_List.Add(Language.listId["id5398"]); _Statistics_List.Add(Language.listId["id5399"]); _Statistics_List.Add(Language.listId["id5400"]); _Statistics_List.Add(Language.listId["id5401"]); _Statistics_List.Add(Language.listId["id5402"]); _Statistics_List.Add(Language.listId["id5403"]); _Statistics_List.Add(Language.listId["id5404"]); _Statistics_List.Add(Language.listId["id5405"]); _Statistics_List.Add(Language.listId["id5406"]); _Statistics_List.Add(Language.listId["id5407"]); _Statistics_List.Add(Language.listId["id5408"]); _Statistics_List.Add(Language.listId["id5409"]); _Statistics_List.Add(Language.listId["id5410"]); _Statistics_List.Add(Language.listId["id5411"]); _Statistics_List.Add(Language.listId["id5412"]); _Statistics_List.Add(Language.listId["id5413"]); _Statistics_List.Add(Language.listId["id5414"]); _Statistics_List.Add(Language.listId["id5415"]); _Statistics_List.Add(Language.listId["id5416"]); _Statistics_List.Add(Language.listId["id5417"]); _Statistics_List.Add(Language.listId["id5418"]); _Statistics_List.Add(Language.listId["id5419"]); _Statistics_List.Add(Language.listId["id5420"]); _Statistics_List.Add(Language.listId["id5421"]); _Statistics_List.Add(Language.listId["id5422"]); _Statistics_List.Add(Language.listId["id5423"]); _Statistics_List.Add(Language.listId["id5424"]); _Statistics_List.Add(Language.listId["id5425"]); _Statistics_List.Add(Language.listId["id5426"]); _Statistics_List.Add(Language.listId["id5427"]); _Statistics_List.Add(Language.listId["id5428"]); _Statistics_List.Add(Language.listId["id5429"]); _Statistics_List.Add(Language.listId["id5430"]); _Statistics_List.Add(Language.listId["id5431"]); _Statistics_List.Add(Language.listId["id5432"]); _Statistics_List.Add(Language.listId["id5433"]); _Statistics_List.Add(Language.listId["id5434"]); _Statistics_List.Add(Language.listId["id5435"]); _Statistics_List.Add(Language.listId["id5436"]); _Statistics_List.Add(Language.listId["id5437"]); _Statistics_List.Add(Language.listId["id5438"]); _Statistics_List.Add(Language.listId["id5439"]); _Statistics_List.Add(Language.listId["id5440"]); _Statistics_List.Add(Language.listId["id5441"]); _Statistics_List.Add(Language.listId["id5442"]); _Statistics_List.Add(Language.listId["id5443"]); _Statistics_List.Add(Language.listId["id5444"]); _Statistics_List.Add(Language.listId["id5445"]); _Statistics_List.Add(Language.listId["id5446"]); _Statistics_List.Add(Language.listId["id5447"]); _Statistics_List.Add(Language.listId["id5448"]); _Statistics_List.Add(Language.listId["id5449"]); _Statistics_List.Add(Language.listId["id5450"]); _Statistics_List.Add(Language.listId["id5451"]); _Statistics_List.Add(Language.listId["id5452"]); _Statistics_List.Add(Language.listId["id5453"]); _Statistics_List.Add(Language.listId["id5454"]); _Statistics_List.Add(Language.listId["id5455"]); _Statistics_List.Add(Language.listId["id5456"]); _Statistics_List.Add(Language.listId["id5457"]); _Statistics_List.Add(Language.listId["id5458"]); _Statistics_List.Add(Language.listId["id5459"]); _Statistics_List.Add(Language.listId["id5460"]); _Statistics_List.Add(Language.listId["id5461"]); _Statistics_List.Add(Language.listId["id5462"]); _Statistics_List.Add(Language.listId["id5463"]); _Statistics_List.Add(Language.listId["id5464"]); _Statistics_List.Add(Language.listId["id5465"]); _Statistics_List.Add(Language.listId["id5466"]); _Statistics_List.Add(Language.listId["id5467"]); _Statistics_List.Add(Language.listId["id5468"]); _Statistics_List.Add(Language.listId["id5469"]); _Statistics_List.Add(Language.listId["id5470"]); _Statistics_List.Add(Language.listId["id5471"]); _Statistics_List.Add(Language.listId["id5472"]); _Statistics_List.Add(Language.listId["id5473"]); _Statistics_List.Add(Language.listId["id5474"]); _Statistics_List.Add(Language.listId["id5475"]); _Statistics_List.Add(Language.listId["id5476"]); _Statistics_List.Add(Language.listId["id5477"]); _Statistics_List.Add(Language.listId["id5478"]); _Statistics_List.Add(Language.listId["id5479"]); _Statistics_List.Add(Language.listId["id5480"]); _Statistics_List.Add(Language.listId["id5481"]); _Statistics_List.Add(Language.listId["id5482"]); _Statistics_List.Add(Language.listId["id5483"]); _Statistics_List.Add(Language.listId["id5484"]); _Statistics_List.Add(Language.listId["id5485"]); _Statistics_List.Add(Language.listId["id5486"]); _Statistics_List.Add(Language.listId["id5487"]); _Statistics_List.Add(Language.listId["id5488"]); _Statistics_List.Add(Language.listId["id5489"]); _Statistics_List.Add(Language.listId["id5490"]); _Statistics_List.Add(Language.listId["id5491"]); _Statistics_List.Add(Language.listId["id5492"]); _Statistics_List.Add(Language.listId["id5493"]); _Statistics_List.Add(Language.listId["id5494"]); _Statistics_List.Add(Language.listId["id5495"]); _Statistics_List.Add(Language.listId["id5496"]); _Statistics_List.Add(Language.listId["id5497"]); _Statistics_List.Add(Language.listId["id5498"]); _Statistics_List.Add(Language.listId["id5499"]); _Statistics_List.Add(Language.listId["id5500"]); _Statistics_List.Add(Language.listId["id5501"]); _Statistics_List.Add(Language.listId["id5502"]); _Statistics_List.Add(Language.listId["id5503"]); _Statistics_List.Add(Language.listId["id5504"]); _Statistics_List.Add(Language.listId["id5505"]); _Statistics_List.Add(Language.listId["id5506"]); _Statistics_List.Add(Language.listId["id5507"]); _Statistics_List.Add(Language.listId["id5508"]); _Statistics_List.Add(Language.listId["id5509"]); _Statistics_List.Add(Language.listId["id5510"]); _Statistics_List.Add(Language.listId["id5511"]); _Statistics_List.Add(Language.listId["id8118"]); _Statistics_List.Add(Language.listId["id8154"]); _Statistics_List.Add(Language.listId["id8155"]); _Statistics_List.Add(Language.listId["id8156"]); _Statistics_List.Add(Language.listId["id8157"]); _Statistics_List.Add(Language.listId["id8158"]); _Statistics_List.Add(Language.listId["id8159"]); _Statistics_List.Add(Language.listId["id8160"]); return _Statistics_List; }}
}
