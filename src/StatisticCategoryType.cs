/// <summary>
/// The category of a statistics tile, handed with its item to the tile's Clicked handlers.
/// </summary>
public enum StatisticCategoryType
{
}
