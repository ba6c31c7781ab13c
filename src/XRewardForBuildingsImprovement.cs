/// <summary>
/// Provides the labels for building-upgrade rewards, one read-only property per label. Each getter
/// looks up its own fixed key in Language.listId and casts the entry to string on every read;
/// nothing is cached and the constructor sets no state. Declaration order follows no key order, so
/// the key inside a getter is the only link between a property and its text.
/// </summary>
public class XRewardForBuildingsImprovement
{
	public XRewardForBuildingsImprovement()
	{
	}

	public string UnitsTrainingSpeedUp
	{
		get
		{
			return (string)Language.listId["id1014"];
		}
	}

	/// <summary>
	/// ResourceCapacityWood (id998) and WoodCapacity (id1009) read different keys, and the same
	/// holds for the Stone, Metall/Metal and Food pairs, so the two properties of a pair can show
	/// different texts.
	/// </summary>
	public string ResourceCapacityWood
	{
		get
		{
			return (string)Language.listId["id998"];
		}
	}

	public string StoneProductionHour
	{
		get
		{
			return (string)Language.listId["id1010"];
		}
	}

	/// <summary>
	/// Power here reads id991, while XStronghold_Statistics_Rating_Screen.Power reads id2905, so
	/// the two same-named properties do not return the same entry.
	/// </summary>
	public string Power
	{
		get
		{
			return (string)Language.listId["id991"];
		}
	}

	/// <summary>
	/// MaximumSteelReceived and the other Maximum...Received properties read keys id13257 to
	/// id13261, next to NumberResourcesSent's id13256 and outside the id990 to id1017 range that
	/// most getters here use.
	/// </summary>
	public string MaximumSteelReceived
	{
		get
		{
			return (string)Language.listId["id13259"];
		}
	}

	public string MaximumPlatesReceived
	{
		get
		{
			return (string)Language.listId["id13260"];
		}
	}

	public string FoodProductionHour
	{
		get
		{
			return (string)Language.listId["id1006"];
		}
	}

	public string ResourceCapacityStone
	{
		get
		{
			return (string)Language.listId["id999"];
		}
	}

	public string NumberOfSoldiersInAssault
	{
		get
		{
			return (string)Language.listId["id6313"];
		}
	}

	public string MaxSizeOfResourcesHe
	{
		get
		{
			return (string)Language.listId["id1003"];
		}
	}

	public string NumberResourcesSent
	{
		get
		{
			return (string)Language.listId["id13256"];
		}
	}

	public string DefenceCityBonus
	{
		get
		{
			return (string)Language.listId["id1001"];
		}
	}

	public string StoneCapacity
	{
		get
		{
			return (string)Language.listId["id1011"];
		}
	}

	public string NumberOfUnitsInTrain
	{
		get
		{
			return (string)Language.listId["id1005"];
		}
	}

	public string MaxNumberOfReinforce
	{
		get
		{
			return (string)Language.listId["id995"];
		}
	}

	public string SpeedOfRecovery
	{
		get
		{
			return (string)Language.listId["id2260"];
		}
	}

	public string IncreasedRadarRange
	{
		get
		{
			return (string)Language.listId["id996"];
		}
	}

	public string ResearchSpeed
	{
		get
		{
			return (string)Language.listId["id992"];
		}
	}

	public string MarchesNumber
	{
		get
		{
			return (string)Language.listId["id994"];
		}
	}

	public string CraftSpeed
	{
		get
		{
			return (string)Language.listId["id1002"];
		}
	}

	/// <summary>
	/// CapacityOfLazaret (id2259) and SpeedOfRecovery (id2260) read adjacent keys even though they
	/// are declared far apart.
	/// </summary>
	public string CapacityOfLazaret
	{
		get
		{
			return (string)Language.listId["id2259"];
		}
	}

	public string MaximumTimberReceived
	{
		get
		{
			return (string)Language.listId["id13258"];
		}
	}

	public string ResourceCapacityMetall
	{
		get
		{
			return (string)Language.listId["id1000"];
		}
	}

	public string SilverCapacity
	{
		get
		{
			return (string)Language.listId["id1016"];
		}
	}

	public string SpeedOfCaravans
	{
		get
		{
			return (string)Language.listId["id3295"];
		}
	}

	public string HeroXp
	{
		get
		{
			return (string)Language.listId["id990"];
		}
	}

	public string MaximumAleReceived
	{
		get
		{
			return (string)Language.listId["id13257"];
		}
	}

	public string MetalProductionHour
	{
		get
		{
			return (string)Language.listId["id1012"];
		}
	}

	public string UnitsInMarch
	{
		get
		{
			return (string)Language.listId["id993"];
		}
	}

	public string WoodCapacity
	{
		get
		{
			return (string)Language.listId["id1009"];
		}
	}

	public string SilverProductionHour
	{
		get
		{
			return (string)Language.listId["id1015"];
		}
	}

	public string MaximumThoriarsReceived
	{
		get
		{
			return (string)Language.listId["id13261"];
		}
	}

	public string MetalCapacity
	{
		get
		{
			return (string)Language.listId["id1013"];
		}
	}

	public string DecreaseOfMarketFee
	{
		get
		{
			return (string)Language.listId["id1004"];
		}
	}

	public string ResourceCapacityFood
	{
		get
		{
			return (string)Language.listId["id997"];
		}
	}

	/// <summary>
	/// HeroXpGainBonus (id1017) and HeroXp (id990) are separate keys, so each can carry its own
	/// text.
	/// </summary>
	public string HeroXpGainBonus
	{
		get
		{
			return (string)Language.listId["id1017"];
		}
	}

	public string WoodProductionHour
	{
		get
		{
			return (string)Language.listId["id1008"];
		}
	}

	public string FoodCapacity
	{
		get
		{
			return (string)Language.listId["id1007"];
		}
	}
}
