using Data;
using Braredex.Vikings.Server.API;

/// <summary>
/// Class represents block of units in report mails
/// </summary>
public class ReportMailUserReinforceUnits : ReportMailUserUnits
{
	/// <summary>
	/// Only supplies the reinforce prefab name as the default; all behaviour comes from
	/// ReportMailUserUnits.
	/// </summary>
	public ReportMailUserReinforceUnits ( bool attacker, int lineCount = 3, bool reinforcement = false, bool spy = false, string prefabName = "UserReinforceUnits")
		:base(attacker, lineCount, reinforcement, spy, prefabName)
	{
	}
}
