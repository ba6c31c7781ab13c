/// <summary>
/// Statistics tile for other categories; forwards both constructor values unchanged to
/// StatisticsTile.
/// </summary>
public class OtherStatisticsTile : StatisticsTile
{
	public OtherStatisticsTile(StatisticCategoryType type, StatisticsItemType itemType) : base(type, itemType)
	{
	}
}
