using Data;

/// <summary>
/// Class represents one unit item in report mails
/// </summary>
public class ReportMailUserReinforceUnitsItem : ReportMailUserUnitsItem
{
	/// <summary>
	/// Passes everything through to the base; a total or lost of -1 is the value the empty filler
	/// cells use.
	/// </summary>
	public ReportMailUserReinforceUnitsItem(UnitData unit, bool attacker, bool unitViewIsSimple, int unitTotal = -1, int unitLost = -1, bool isMyUnit = false, string prefabName = null)
		: base(unit, attacker, unitViewIsSimple, unitTotal, unitLost, isMyUnit, prefabName)
	{

	}
}
