/// <summary>
/// Where a bonus of a battle report comes from; it indexes
/// Language.ReportsStatisticsDialog.ReportBonusItemType.
/// </summary>
public enum ReportBonusItemType
{
    CitySkin,
    Dignity,
    Armor,
    Vip,
    HeroSkill,
    Building,
    Bonus
}
