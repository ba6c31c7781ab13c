/*
 * Supplies localized texts by id for economic and military bonus labels and their headings. Each
 * property reads Language.listId afresh and casts the entry to string.
 */
using System;
using UnityEngine;

public class XPalaceWarrior_Armor_Screen
{
	public string ProductionOfStone
	{
		get
		{
			return (string)Language.listId["id2614"];
		}
	}

	public string MilitaryBonuses
	{
		get
		{
			return (string)Language.listId["id2605"];
		}
	}

	public string AttackOfSiege
	{
		get
		{
			return (string)Language.listId["id2608"];
		}
	}

	public string Type
	{
		get
		{
			return (string)Language.listId["id2604"];
		}
	}

	public string ProductionOfFood
	{
		get
		{
			return (string)Language.listId["id2612"];
		}
	}

	public string ProductionOfWood
	{
		get
		{
			return (string)Language.listId["id2613"];
		}
	}

	public string AttackOfInfantry
	{
		get
		{
			return (string)Language.listId["id2607"];
		}
	}

	/// <summary>
	/// RequiredHeroLevel and Bonuses read id5320 and id5321, apart from the 2604 to 2614 run the
	/// other texts here use.
	/// </summary>
	public string RequiredHeroLevel
	{
		get
		{
			return (string)Language.listId["id5320"];
		}
	}

	public string DefenceOfCavalry
	{
		get
		{
			return (string)Language.listId["id2610"];
		}
	}

	public string SpeedOfCraft
	{
		get
		{
			return (string)Language.listId["id2611"];
		}
	}

	public string DefenceOfMarksman
	{
		get
		{
			return (string)Language.listId["id2609"];
		}
	}

	public string Bonuses
	{
		get
		{
			return (string)Language.listId["id5321"];
		}
	}

	public string EconomicBonuses
	{
		get
		{
			return (string)Language.listId["id2606"];
		}
	}
}
