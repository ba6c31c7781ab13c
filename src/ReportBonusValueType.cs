/// <summary>
/// How a bonus counts in a battle report: Required bonuses count, Info ones are only shown; None
/// (also named Undefined) when no filter of the bonus matches the report.
/// </summary>
public enum ReportBonusValueType
{
    None,
    Undefined = None,
    Required,
    Info
}
