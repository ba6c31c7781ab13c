namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems
{
    /// <summary>
    /// Something that holds a report bonus's value for each side: a whole bonus (ReportBonus) or
    /// one of its items (ReportBonusItemValues). Null when nothing was added for the side.
    /// </summary>
    public interface IReportBonusValueGetter
    {
        ReportBonusValue? GetValue(ReportBonus.Side side);
    }
}
