/// <summary>
/// A group of the lines of a resource's statistics.
/// </summary>
public enum StatisticGroupType
{
    ResourcesCommon,
    ResourcesBoosts,
    ResourcesBuildings,
    ResourcesUnits
}
