/*
 * Returns the maintenance and update dialog's texts from Language.listId, looking each one up and
 * casting it to string on every read, so nothing is kept between calls. The texts cover a server
 * maintenance notice, a restart request after a server error, update prompts, and a
 * technical-works message split into six numbered parts. The properties are not declared in key
 * order, so search for a key rather than relying on its position in the class.
 */
using UnityEngine;

public class XMaintenanceAndForcedUpdate_Dialog
{
	
	public string RestartApplication
	{
		get
		{
			return (string)Language.listId["id5322"];
		}
	}
	
	public string PleaseTryToEnterGameInAFewMinutes
	{
		get
		{
			return (string)Language.listId["id4978"];
		}
	}
	
	public string TechnicalWorks
	{
		get
		{
			return (string)Language.listId["id6328"];
		}
	}
	
	public string WantToUpdateApplicationToLatestVersionNow
	{
		get
		{
			return (string)Language.listId["id6336"];
		}
	}
	
	/// <summary>
	/// The six TextOfTechnicalWorks parts use consecutive keys: part N reads id(6328 + N), so part
	/// 6 reads id6334 and part 4 reads id6332.
	/// </summary>
	public string TextOfTechnicalWorksPart6
	{
		get
		{
			return (string)Language.listId["id6334"];
		}
	}
	
	public string TextOfTechnicalWorksPart4
	{
		get
		{
			return (string)Language.listId["id6332"];
		}
	}
	
	public string UpdateOfGame
	{
		get
		{
			return (string)Language.listId["id4979"];
		}
	}
	
	public string GodsRemindedUsAboutThemByBringingChangesInLifeOfFreeManyJarlsAlreadyImbuedChangesAndUseGiftsOfGodsHurryRefreshGameAndEnjoyInnovations
	{
		get
		{
			return (string)Language.listId["id4981"];
		}
	}
	
	public string NewGameVersionIsAvailable
	{
		get
		{
			return (string)Language.listId["id6335"];
		}
	}
	
	public string OccurredErrorWhileCommunicatingWithServerPleaseRestartApplication
	{
		get
		{
			return (string)Language.listId["id5323"];
		}
	}
	
	public string TextOfTechnicalWorksPart3
	{
		get
		{
			return (string)Language.listId["id6331"];
		}
	}
	
	/// <summary>
	/// Part 1 reads id6329, one above the id6328 used by TechnicalWorks.
	/// </summary>
	public string TextOfTechnicalWorksPart1
	{
		get
		{
			return (string)Language.listId["id6329"];
		}
	}
	
	public string TextOfTechnicalWorksPart5
	{
		get
		{
			return (string)Language.listId["id6333"];
		}
	}
	
	public string ToContinueYouNeedToUpdateApplicationToLatestVersion
	{
		get
		{
			return (string)Language.listId["id6337"];
		}
	}
	
	public string GameUpdateIsAvailable
	{
		get
		{
			return (string)Language.listId["id4980"];
		}
	}
	
	public string MaintenanceOfServers
	{
		get
		{
			return (string)Language.listId["id4976"];
		}
	}
	
	public string TextOfTechnicalWorksPart2
	{
		get
		{
			return (string)Language.listId["id6330"];
		}
	}
	
	public string ServersAreOnPlannedTechnicalWorksAfterWhichYouCanReturnToFascinatingWorldOfBattlesAndClanConfrontation
	{
		get
		{
			return (string)Language.listId["id4977"];
		}
	}
}
