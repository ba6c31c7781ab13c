using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// An item of the VIP items list: a line with buy and use buttons, as the resource items, for one
/// item of the dictionary.
/// </summary>
public class VipItem : ResourceItem
{
	public VipItem(ItemType type, int itemId)
	{
		Type = type;
		ItemId = itemId;
	}

	public ItemType Type { get; private set; }

	public int ItemId { get; private set; }
}
