/// <summary>
/// Statistics tile for military categories; its first parameter, named itemType, is the category.
/// </summary>
public class MilitaryStatisticsTile : StatisticsTile
{
	public MilitaryStatisticsTile(StatisticCategoryType itemType, StatisticsItemType type) : base(itemType, type)
	{
	}
}
