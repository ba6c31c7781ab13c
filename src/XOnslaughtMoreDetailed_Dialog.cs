/*
 * Supplies localized texts by id. Each property looks up its id in Language.listId on every read
 * and casts the entry to string, with no caching, so a read always reflects the table's current
 * content.
 */
using Braredex.Vikings.Server.API;

public class XOnslaughtMoreDetailed_Dialog
{
	public string ToStartOnslaunghtNeedWarriors
	{
		get
		{
			return (string)Language.listId["id11602"];
		}
	}

	public string Forces
	{
		get
		{
			return (string)Language.listId["id6232"];
		}
	}

	public string TimeBeforeArrivalToTarget
	{
		get
		{
			return (string)Language.listId["id6251"];
		}
	}

	public string YouCanSendYourForcesAndTakePartInJointOnslaught
	{
		get
		{
			return (string)Language.listId["id6237"];
		}
	}

	public string TimeUntilBeginningOfOnslaught
	{
		get
		{
			return (string)Language.listId["id6233"];
		}
	}

	public string AvailableStormIncompleteStructure
	{
		get
		{
			return (string)Language.listId["id11603"];
		}
	}

	public string ForcesArrivedAndAwaitBeginningOfOnslaught
	{
		get
		{
			return (string)Language.listId["id6234"];
		}
	}

	public string YouCanDeblockThisSlotForOneMoreJarl
	{
		get
		{
			return (string)Language.listId["id6239"];
		}
	}

	/// <summary>
	/// Its id, id6240, falls between the two YouCanDeblock texts (id6239 and id6241), so the three
	/// are easy to mix up when editing ids.
	/// </summary>
	public string Connected_Win_Name_DeblockSlot
	{
		get
		{
			return (string)Language.listId["id6240"];
		}
	}

	public string WithHelpOfItemNYouCanOpenAdditionalSlotForOneMoreParticipantOfOnslaught
	{
		get
		{
			return (string)Language.listId["id6242"];
		}
	}

	public string YouCanRemoveThisJarlFromListOfParticipants
	{
		get
		{
			return (string)Language.listId["id6235"];
		}
	}

	/// <summary>
	/// Shares its name with XMailMoreDetailed_Dialogs.ParticipantsOfOnslaught but reads id6230
	/// rather than id6453.
	/// </summary>
	public string ParticipantsOfOnslaught
	{
		get
		{
			return (string)Language.listId["id6230"];
		}
	}

	public string LevelOfHero
	{
		get
		{
			return (string)Language.listId["id6243"];
		}
	}

	public string YouCanDeblockThisSlotAndLetOneMoreJarlTakePartInOnslaught
	{
		get
		{
			return (string)Language.listId["id6241"];
		}
	}

	public string YouSureWantStartAssaultIncompleteDetachmentSoldiers
	{
		get
		{
			return (string)Language.listId["id11604"];
		}
	}

	public string AnOnslaughtTroopHasBeenFormed
	{
		get
		{
			return (string)Language.listId["id11897"];
		}
	}

	public string TotalForces
	{
		get
		{
			return (string)Language.listId["id6231"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id6229"];
		}
	}
}
