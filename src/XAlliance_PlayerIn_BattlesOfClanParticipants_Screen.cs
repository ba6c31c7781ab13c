/*
 * Provides the text for a clan-battle participants screen. Each read-only property fetches its
 * string from the shared Language.listId table using a fixed key.
 */
using UnityEngine;

public class XAlliance_PlayerIn_BattlesOfClanParticipants_Screen
{
	public XAlliance_PlayerIn_BattlesOfClanParticipants_Screen()
	{
	}

	public string AttackHasBeenSuccessful
	{
		get
		{
			// The cast to string fails at run time if the stored entry is some other type.
			return (string)Language.listId["id2099"];
		}
	}

	public string DefenceOfCityHasBeenUnsuccessful
	{
		get
		{
			return (string)Language.listId["id2102"];
		}
	}

	public string DefenceOfCityHasBeenSuccessful
	{
		get
		{
			return (string)Language.listId["id2101"];
		}
	}

	public string AttackHasBeenUnsuccessful
	{
		get
		{
			return (string)Language.listId["id2100"];
		}
	}

	public string Win_Name 
	{
		get
		{
			return (string)Language.listId["id2098"];
		}
	}
}
