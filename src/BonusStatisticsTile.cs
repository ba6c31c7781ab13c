/// <summary>
/// Statistics tile for bonus categories; passes both constructor values unchanged to
/// StatisticsTile.
/// </summary>
public class BonusStatisticsTile : StatisticsTile
{
	public BonusStatisticsTile(StatisticCategoryType type, StatisticsItemType itemType) : base(type, itemType)
	{
	}
}
