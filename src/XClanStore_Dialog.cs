/// <summary>
/// Supplies the clan store dialog's captions and help texts as read-only properties. Each property
/// looks up its own fixed key in the shared Language.listId table and casts the result to string.
/// Nothing is stored on the instance, so every read repeats the lookup and returns the table's
/// current entry for that key. Separate instances therefore always give the same texts.
/// </summary>
public class XClanStore_Dialog
{
	public string Action => (string)Language.listId["id5857"];

	public string Cost => (string)Language.listId["id5846"];

	public string AtTheMomentThereAreNoAvailableItemsButYouCanProcureThemFromTheItemCatalogue => (string)Language.listId["id5850"];

	public string ThisSectionDisplaysItemsProcuredForTheClanStoreAsWellAsItemsPurchasedByJarls => (string)Language.listId["id5852"];

	public string InTheStore => (string)Language.listId["id5843"];

	public string PurchaseItem => (string)Language.listId["id5851"];

	public string YetWasntMadeAnyPurchase => (string)Language.listId["id6291"];

	public string InTheClanStoreAnyMemberOfTheClanCanUseTheirProwessPointsToPurchaseItemsProcuredForThemFromTheItemCatalogueByTheClanChiefOrElders => (string)Language.listId["id5860"];

	public string Purchased => (string)Language.listId["id12454"];

	public string Added => (string)Language.listId["id12453"];

	public string Number => (string)Language.listId["id5845"];

	public string Store => (string)Language.listId["id5838"];

	public string PlayerName => (string)Language.listId["id5856"];

	public string ClanPurchaseHistory => (string)Language.listId["id5839"];

	/// <summary>
	/// This property and YouCanGetProwessPoints... read different keys (id5859 and id5861).
	/// Swapping the keys would swap which sentence appears, even though the two names look alike.
	/// </summary>
	public string YouCanAddToLoyaltyPointsByCompletingClanTasksAndByHelpingYourFellowClansmen => (string)Language.listId["id5859"];

	public string ItemPurchasedFromStore => (string)Language.listId["id5854"];

	public string ItemCatalogue => (string)Language.listId["id5840"];

	public string WhatsThis => (string)Language.listId["id5842"];

	/// <summary>
	/// The long name only paraphrases a text. What the dialog shows is whatever the table holds
	/// under id5837, so changing the wording means changing the table entry, not this property.
	/// </summary>
	public string NewItemsAreAddedToTheClanStoreFromTheCatalogueByTheDecisionOf4thAnd5thRankPlayersInExchangeForLoyaltyPoints_OnceAddedThoseItemsMayBePurchasedWithProwessPointsByAllClanMembers => (string)Language.listId["id5837"];

	public string YouHave => (string)Language.listId["id5848"];

	public string NoItemsAvailableAtTheMoment => (string)Language.listId["id5849"];

	public string ItemAddedToStore => (string)Language.listId["id5853"];

	public string ClanStore => (string)Language.listId["id5836"];

	public string Date => (string)Language.listId["id5855"];

	public string YouCanGetProwessPointsByCompletingClanTasksAndByHelpingYourFellowClansmen => (string)Language.listId["id5861"];

	public string Procurement => (string)Language.listId["id5844"];

	public string InThisSectionThe4thAnd5thRankPlayersClanChiefAndEldersCanProcureItemsUsingLoyaltyPointsAfterWhichOtherClanMembersCanPurchaseTheseItemsInTheClanStoreForProwessPoints => (string)Language.listId["id5858"];
}
