namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems
{
    /// <summary>
    /// A bonus value read for one side of a report; ReportBonus and ReportBonusItemValues give it.
    /// </summary>
    public interface IReportBonusValueGetter
    {
        ReportBonusValue? GetValue(ReportBonus.Side side);
    }
}
