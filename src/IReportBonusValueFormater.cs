using Assets.Core.Scripts.Helpers.ReportBonuses;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;

/// <summary>
/// A skin's texts of the bonus summary of a battle report; src/ holds no implementation, so IoCSetup
/// gives null and the report lines write the values themselves.
/// </summary>
public interface IReportBonusValueFormater
{
    string FormatBonusValue(ReportBonus bonus, ReportBonus.Side side, bool showQuestionMark);
    string FormatBonusItemLabel(ReportBonusItemValues values, string name);
    string FormatBounsItemValue(ReportBonus bonus, ReportBonusItemValues values, ReportBonus.Side side, bool showQuestionMark);
}
