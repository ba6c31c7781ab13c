/// <summary>
/// Gives read-only string properties whose getters each fetch one entry from the shared
/// Language.listId table by a fixed key and cast it to string. The class keeps no state, and its
/// constructor does nothing. Every read is a fresh lookup, so the results follow the table's
/// current contents.
/// </summary>
public class XPalaceWarrior_Dialog
{
	public XPalaceWarrior_Dialog()
	{
	}

	/// <summary>
	/// Slot_Helmet, Slot_Weapon, Slot_Armor, Slot_Boots, Slot_Decoration1 and Slot_Decoration2 are
	/// six separate lookups. Nothing here maps a slot number or index to them.
	/// </summary>
	public string Slot_Helmet
	{
		get { return (string)Language.listId["id2590"]; }
	}

	public string EnterHeroNameOrUseExist
	{
		get { return (string)Language.listId["id13248"]; }
	}

	public string Tab_Info
	{
		get { return (string)Language.listId["id2586"]; }
	}

	public string ChangeHeroName
	{
		get { return (string)Language.listId["id2588"]; }
	}

	public string MainTabSkills
	{
		get { return (string)Language.listId["id12502"]; }
	}

	public string WithHelpOfItemRenamingHeroYouCanAtAnyMomentChangeNameOfYourHero
	{
		get { return (string)Language.listId["id2603"]; }
	}

	public string Slot_Decoration1
	{
		get { return (string)Language.listId["id2593"]; }
	}

	public string HeroReachMaxLevel
	{
		// HeroReachMaxLevel and HeroReachMaxLevelWithWosklZnak read different keys, so the two
		// texts are kept and edited separately.
		get { return (string)Language.listId["id8110"]; }
	}

	public string PlayerHas
	{
		get { return (string)Language.listId["id2602"]; }
	}

	public string HeroNameNoMoreText
	{
		get { return (string)Language.listId["id13249"]; }
	}

	public string ResetSkills
	{
		get { return (string)Language.listId["id12528"]; }
	}

	public string TextForSkillPoints
	{
		get { return (string)Language.listId["id13192"]; }
	}

	public string Slot_Armor
	{
		get { return (string)Language.listId["id2592"]; }
	}

	public string EnergyOfHero
	{
		get { return (string)Language.listId["id2596"]; }
	}

	public string MaxHeroEnergy
	{
		get { return (string)Language.listId["id8109"]; }
	}

	public string NameOfHeroUpTo20Symbols
	{
		// The name mentions a length, but this getter enforces nothing. It only returns the stored
		// text.
		get { return (string)Language.listId["id2601"]; }
	}

	public string Connected_Win_Name_ChangeName
	{
		// Connected_Win_Name_ChangeName and Connected_Win_Name use different keys. Neither is
		// derived from the other.
		get { return (string)Language.listId["id3331"]; }
	}

	public string Slot_Boots
	{
		get { return (string)Language.listId["id2591"]; }
	}

	public string WillBeAvailableOnReachingLevel
	{
		get { return (string)Language.listId["id13193"]; }
	}

	public string HeroReachMaxLevelWithWosklZnak
	{
		get { return (string)Language.listId["id8115"]; }
	}

	public string ChangeHeroAppearance
	{
		get { return (string)Language.listId["id2595"]; }
	}

	public string HeroHaveMaxEnergy
	{
		get { return (string)Language.listId["id12531"]; }
	}

	public string Slot_Decoration2
	{
		get { return (string)Language.listId["id2594"]; }
	}

	public string Connected_Win_Name
	{
		get { return (string)Language.listId["id2600"]; }
	}

	public string YourHeroStaminaReachedMaximum
	{
		get { return (string)Language.listId["id12532"]; }
	}

	public string PointsOfSkills
	{
		get { return (string)Language.listId["id2599"]; }
	}

	public string Slot_Weapon
	{
		get { return (string)Language.listId["id2589"]; }
	}

	public string InvadersTabSkills
	{
		get { return (string)Language.listId["id12504"]; }
	}

	public string EmptyHeroSkillsStats
	{
		get { return (string)Language.listId["id13191"]; }
	}

	public string Tab_Hero
	{
		get { return (string)Language.listId["id2587"]; }
	}

	public string HerosSkillsTab
	{
		get { return (string)Language.listId["id12503"]; }
	}
}
