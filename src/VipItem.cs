using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Membership item card of VipItemsContent: offers use while the user holds the item, and
/// buy-and-use when none is held, as the resource cards do. The content makes one per item with
/// the item's type and id, then hands it the item through SetItem.
/// </summary>
public class VipItem : ResourceItem
{
	public VipItem(ItemType itemType, int itemId) : base("GameItem")
	{
	}
}
