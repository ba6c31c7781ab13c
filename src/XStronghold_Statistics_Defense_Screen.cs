/*
 * Supplies localized defense-statistics texts by id in three groups: overall, city of player and
 * resource locations. Each group has total, successful, unsuccessful and ratio entries, and every
 * property reads Language.listId afresh and casts the entry to string.
 */
using UnityEngine;

public class XStronghold_Statistics_Defense_Screen
{
	public string UnsuccessfulDefensesOfResourceLocations
	{
		get
		{
			return (string)Language.listId["id2724"];
		}
	}

	public string UnsuccessfulDefenses
	{
		get
		{
			return (string)Language.listId["id2721"];
		}
	}

	public string SuccessfulDefensesCityOfPlayer
	{
		get
		{
			return (string)Language.listId["id2737"];
		}
	}

	public string UnsuccessfulDefensesCityOfPlayer
	{
		get
		{
			return (string)Language.listId["id2738"];
		}
	}

	public string TotalDefenses
	{
		get
		{
			return (string)Language.listId["id2719"];
		}
	}

	public string TotalDefensesCityOfPlayer
	{
		get
		{
			return (string)Language.listId["id2736"];
		}
	}

	public string RatioOfSuccessfulUnsuccessfulDefensesCityOfPlayer
	{
		get
		{
			return (string)Language.listId["id2739"];
		}
	}

	public string RatioOfSuccessfulUnsuccessfulDefenses
	{
		get
		{
			return (string)Language.listId["id2722"];
		}
	}

	public string SuccessfulDefensesOfResourceLocations
	{
		get
		{
			return (string)Language.listId["id2723"];
		}
	}

	public string SuccessfulDefenses
	{
		get
		{
			return (string)Language.listId["id2720"];
		}
	}

	public string RatioOfSuccessfulUnsuccessfulDefensesOfResourceLocations
	{
		get
		{
			return (string)Language.listId["id2725"];
		}
	}

	/// <summary>
	/// The resource-location total reads id2740, apart from that group's other ids, 2723 to 2725.
	/// </summary>
	public string TotalDefensesOfResourceLocations
	{
		get
		{
			return (string)Language.listId["id2740"];
		}
	}
}
