/// <summary>
/// The look an item line takes (BaseItem.State): 1 a shop item, 2 an item the player has, 3 an
/// item with buy and use buttons (ResourceItem).
/// </summary>
public static class ItemState
{
	public const int WithBuy = 3;
}
