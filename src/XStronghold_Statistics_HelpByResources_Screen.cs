/// <summary>
/// Exposes labels for a resource-help statistics screen as string properties that each look up a
/// fixed Language.listId key and cast the entry on every read. The five resource names read id2567
/// to id2571, keys separate from the resource labels of XRewardForBuildingsImprovement, so a change
/// to one of these entries leaves the other class's labels unchanged.
/// </summary>
public class XStronghold_Statistics_HelpByResources_Screen
{
	public XStronghold_Statistics_HelpByResources_Screen()
	{
	}

	public string RequestedHelpOfClan
	{
		get
		{
			return (string)Language.listId["id2834"];
		}
	}

	public string Food
	{
		get
		{
			return (string)Language.listId["id2567"];
		}
	}

	/// <summary>
	/// ReceivedResourseAsHelp (id2883) and SentResourseAsHelp (id2882) read keys outside the id2565
	/// to id2571 and id2834 to id2839 ranges that the other properties use.
	/// </summary>
	public string ReceivedResourseAsHelp
	{
		get
		{
			return (string)Language.listId["id2883"];
		}
	}

	public string Silver
	{
		get
		{
			return (string)Language.listId["id2570"];
		}
	}

	public string RatioOfRequestedProvidedHelp
	{
		get
		{
			return (string)Language.listId["id2836"];
		}
	}

	public string ProvidedHelpToClan
	{
		get
		{
			return (string)Language.listId["id2835"];
		}
	}

	public string Metal
	{
		get
		{
			return (string)Language.listId["id2571"];
		}
	}

	public string SentResourcesToAllies
	{
		get
		{
			return (string)Language.listId["id2837"];
		}
	}

	public string ReceivedResourcesFromAllies
	{
		get
		{
			return (string)Language.listId["id2838"];
		}
	}

	public string SentResourseAsHelp
	{
		get
		{
			return (string)Language.listId["id2882"];
		}
	}

	public string RatioOfSentReceivedResources
	{
		get
		{
			return (string)Language.listId["id2839"];
		}
	}

	public string Stone
	{
		get
		{
			return (string)Language.listId["id2569"];
		}
	}

	public string Wood
	{
		get
		{
			return (string)Language.listId["id2568"];
		}
	}

	public string ReceivedFromOtherPlayers
	{
		get
		{
			return (string)Language.listId["id2566"];
		}
	}

	public string SentToOtherPlayers
	{
		get
		{
			return (string)Language.listId["id2565"];
		}
	}
}
