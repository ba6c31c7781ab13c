/*
 * Base for system-mail blocks. It builds the prefab path under "Mail/System/Block/" and exposes
 * three things: the mail stored under "mail" in Data, the mail's system part, and the alliance the
 * mail concerns.
 */
using UnityEngine;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class SystemCommonBlock : DynamicControl
{
	#region Constructor

	protected SystemCommonBlock(string prefabName = null)
		: base("Mail/System/Block/" + prefabName)
	{
	}

	#endregion // Constructor

	#region Properties

	protected Data.ReportMailData Mail
	{
		get { return Data != null ? Data.Get<Data.ReportMailData>("mail") : null; }
	}

	protected Data.SystemMailData System
	{
		get { return Mail != null ? Mail.System : null; }
	}

	protected Data.AllianceData Alliance
	{
		// Returns null when there is no mail. Otherwise it returns the mail's alliance when its Id
		// is above 0, else the user's alliance, or null when there is no user.
		get { return Mail != null ? System.Alliance.Id > 0 ? System.Alliance : System.User != null ? System.User.Alliance : null : null; }
	}

	#endregion // Properties
}
