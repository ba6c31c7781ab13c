/*
 * Supplies localized texts by id. Each string property looks up its id in Language.listId on every
 * read and casts the entry to string, so nothing is cached. MedalPlace is the exception: it builds
 * a JSONArray of four entries on first access and returns that same array afterwards.
 */
using SimpleJson;

public class XMailMoreDetailed_Dialogs
{
	/// <summary>
	/// Null until MedalPlace is first read; after that it holds the array returned on every later
	/// read.
	/// </summary>
	private JSONArray _MedalPlace;

	public string PlayerSentYouGift
	{
		get
		{
			return (string)Language.listId["id2305"];
		}
	}

	public string PlayerJoinedYourClan
	{
		get
		{
			return (string)Language.listId["id2297"];
		}
	}

	public string Participants
	{
		get
		{
			return (string)Language.listId["id2288"];
		}
	}

	public string InformationAboutPlayer
	{
		get
		{
			return (string)Language.listId["id2295"];
		}
	}

	public string PlayerSentMessageToAllClanParticipants
	{
		get
		{
			return (string)Language.listId["id2313"];
		}
	}

	public string WinName_InvitationToClan
	{
		get
		{
			return (string)Language.listId["id2282"];
		}
	}

	public string PlayerLeftNewMessageOnClanWall
	{
		get
		{
			return (string)Language.listId["id2301"];
		}
	}

	public string PlayerLeftYourClan
	{
		get
		{
			return (string)Language.listId["id2294"];
		}
	}

	public string ReputeProperties
	{
		get
		{
			return (string)Language.listId["id6445"];
		}
	}

	public string Reward
	{
		get
		{
			return (string)Language.listId["id6446"];
		}
	}

	public string PlayerDeniedInvitationToJoinYourClan
	{
		get
		{
			return (string)Language.listId["id2311"];
		}
	}

	public string YouAreAlreadyInThisClan
	{
		get
		{
			return (string)Language.listId["id6011"];
		}
	}

	public string PlayerAcceptedInvitationToJoinYourClan
	{
		get
		{
			return (string)Language.listId["id2309"];
		}
	}

	public string YourArmyNotEnoughToHarvestGold
	{
		get
		{
			return (string)Language.listId["id7839"];
		}
	}

	public string WinName_NewAchievement
	{
		get
		{
			return (string)Language.listId["id1847"];
		}
	}

	/// <summary>
	/// Uses id2296, next to PlayerJoinedYourClan's id2297. WinName_YouLeftClan and
	/// WinName_YourPositionInClanBeenChanged likewise sit one id below their similarly named texts,
	/// so each pair must not be swapped.
	/// </summary>
	public string WinName_PlayerJoinedClan
	{
		get
		{
			return (string)Language.listId["id2296"];
		}
	}

	public string WinName_ChosenNewLeaderOfClan
	{
		get
		{
			return (string)Language.listId["id2298"];
		}
	}

	public string JarlNSentYouGift
	{
		get
		{
			return (string)Language.listId["id220"];
		}
	}

	/// <summary>
	/// Has the same name as XOnslaughtMoreDetailed_Dialog.ParticipantsOfOnslaught but reads a
	/// different id (id6453 against id6230), so the two classes can show different texts.
	/// </summary>
	public string ParticipantsOfOnslaught
	{
		get
		{
			return (string)Language.listId["id6453"];
		}
	}

	public string Position
	{
		get
		{
			return (string)Language.listId["id2303"];
		}
	}

	public string WinName_MessageToAllClanParticipants
	{
		get
		{
			return (string)Language.listId["id2312"];
		}
	}

	public string WinName_YouLeftClan
	{
		get
		{
			return (string)Language.listId["id2291"];
		}
	}

	public string WinName_YourPositionInClanBeenChanged
	{
		get
		{
			return (string)Language.listId["id2306"];
		}
	}

	public string Levy
	{
		get
		{
			return (string)Language.listId["id6447"];
		}
	}

	public string YouLeftClan
	{
		get
		{
			return (string)Language.listId["id2292"];
		}
	}

	public string WinName_SystemMessage
	{
		get
		{
			return (string)Language.listId["id2281"];
		}
	}

	public string YourRequestForJoiningClanBeenRejected
	{
		get
		{
			return (string)Language.listId["id2290"];
		}
	}

	public string Information
	{
		get
		{
			return (string)Language.listId["id221"];
		}
	}

	public string InformationAboutClan
	{
		get
		{
			return (string)Language.listId["id2285"];
		}
	}

	public string PlayerBeenChosenNewLeaderOfYourClan
	{
		get
		{
			return (string)Language.listId["id2299"];
		}
	}

	public string WinName_InvitationBeenDenied
	{
		get
		{
			return (string)Language.listId["id2310"];
		}
	}

	public string WinName_PlayerLeftClan
	{
		get
		{
			return (string)Language.listId["id2293"];
		}
	}

	public string WinName_InvitationAccepted
	{
		get
		{
			return (string)Language.listId["id2308"];
		}
	}

	public string Power
	{
		get
		{
			return (string)Language.listId["id2287"];
		}
	}

	public string YouEarnedNPointsInDailyCompetitionNAndGetReward
	{
		get
		{
			return (string)Language.listId["id1849"];
		}
	}

	public string YouAreInvitedToJoinClan
	{
		get
		{
			return (string)Language.listId["id2283"];
		}
	}

	public string WinName_RequestDenied
	{
		get
		{
			return (string)Language.listId["id2289"];
		}
	}

	public string YourPositionInClanBeenChanged
	{
		get
		{
			return (string)Language.listId["id2307"];
		}
	}

	public string WinName_VictoryInCompetition
	{
		get
		{
			return (string)Language.listId["id1848"];
		}
	}

	public string LeaderOfClan
	{
		get
		{
			return (string)Language.listId["id2286"];
		}
	}

	public string YouTookNPlaceInDailyCompetitionNAndGetReward
	{
		get
		{
			return (string)Language.listId["id1850"];
		}
	}

	public string WinName_YouReceivedGift
	{
		get
		{
			return (string)Language.listId["id2304"];
		}
	}

	public string WinName_NewPostOnClanWall
	{
		get
		{
			return (string)Language.listId["id2300"];
		}
	}

	public JSONArray MedalPlace
	{
		get
		{
			// Every caller gets the same array instance, so any change made through one reference
			// is seen by all later readers.
			if (_MedalPlace != null)
			{
				return _MedalPlace;
			}
			// Entries go in as raw Language.listId values, without the string cast the other
			// properties use, at indexes 0 to 3 in id order. They are captured once, so later
			// changes in Language.listId do not reach this array.
			_MedalPlace = new JSONArray();
			_MedalPlace.Add(Language.listId["id1851"]);
			_MedalPlace.Add(Language.listId["id1852"]);
			_MedalPlace.Add(Language.listId["id1853"]);
			_MedalPlace.Add(Language.listId["id1854"]);
			return _MedalPlace;
		}
	}
}
