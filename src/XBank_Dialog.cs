/*
 * Provides the bank and offer dialog's localized strings as read-only properties. Each one looks
 * up a single fixed key in Language.listId, afresh on every read. Nothing here is cached or
 * combined: each property returns exactly one table entry, and any further assembly of the text
 * happens in the caller.
 */
using UnityEngine;

public class XBank_Dialog
{
	public string MoreInfoOnItemBonuses{ get{return Language.listId["id11383"];}}
	public string Items{ get{return Language.listId["id13336"];}}
	public string SpecialBonus{ get{return Language.listId["id5804"];}}
	/// <summary>
	/// This reads a different key from ThisOfferContains, so the two texts can differ even though
	/// the names share a prefix.
	/// </summary>
	public string ThisOfferContains_Gold{ get{return Language.listId["id13323"];}}
	public string OldPrice{ get{return Language.listId["id3456"];}}
	public string RefreshListForNewOffers_Refresh{ get{return Language.listId["id13211"];}}
	public string OfferListCanRefreshOver{ get{return Language.listId["id8085"];}}
	public string PleaseChoosePreferredPaymentMethod{ get{return Language.listId["id13322"];}}
	public string BestOfferForWiseJarl{ get{return Language.listId["id3452"];}}
	public string Remained{ get{return Language.listId["id3451"];}}
	public string SpecialOffer{ get{return Language.listId["id3450"];}}
	public string Win_Name{ get{return Language.listId["id3449"];}}
	public string GoldAndItems{ get{return Language.listId["id13337"];}}
	public string BonusGold{ get{return Language.listId["id7837"];}}
	public string ShowAllItems{ get{return Language.listId["id5805"];}}
	public string VikingsCofferGold{ get{return Language.listId["id13338"];}}
	public string ThisOfferOnlyConsistsOfGold{ get{return Language.listId["id8161"];}}
	public string ForFree{ get{return Language.listId["id3461"];}}
	/// <summary>
	/// Power and VipPoints use this dialog's own keys, which are separate from the same-named
	/// properties of the other dialog classes, so their translations can differ.
	/// </summary>
	public string Power{ get{return Language.listId["id224"];}}
	public string ConnectingToThePaymentServer{ get{return Language.listId["id13210"];}}
	public string RefreshListForNewOffers{ get{return Language.listId["id8084"];}}
	public string YouAlsoGet{ get{return Language.listId["id13212"];}}
	public string ForYouOnlyJarlN{ get{return Language.listId["id5868"];}}
	public string Profit{ get{return Language.listId["id13359"];}}
	public string VipPoints{ get{return Language.listId["id223"];}}
	public string Gold{ get{return Language.listId["id13335"];}}
	public string ThisOfferContains{ get{return Language.listId["id13321"];}}
	public string Connected_Win_Name_Items{ get{return Language.listId["id3455"];}}
	public string Connected_Win_Name_LucrativeOffer{ get{return Language.listId["id5864"];}}
}
