/// <summary>
/// Serves rating labels for a statistics screen, each read fresh from Language.listId by a fixed
/// key; Power here uses id2905, not the id991 used by XRewardForBuildingsImprovement.Power.
/// </summary>
public class XStronghold_Statistics_Rating_Screen
{
	public XStronghold_Statistics_Rating_Screen()
	{
	}

	public string DestroyedForces
	{
		get
		{
			return (string)Language.listId["id2906"];
		}
	}

	public string CollectedResources
	{
		get
		{
			return (string)Language.listId["id2909"];
		}
	}

	public string Power
	{
		get
		{
			return (string)Language.listId["id2905"];
		}
	}

	public string RatioOfKillsLossesOfWarriors
	{
		get
		{
			return (string)Language.listId["id2907"];
		}
	}

	public string SuccessfullyAttackedCities
	{
		get
		{
			return (string)Language.listId["id2908"];
		}
	}
}
