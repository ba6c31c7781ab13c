/*
 * Supplies the text shown by the market dialog, covering sending resources to clan members, march
 * time, tab titles and limit warnings. The class holds no state, and each property reads
 * Language.listId anew with its own fixed key, so separate instances return the same strings.
 */
using UnityEngine;

public class XMarket_Dialog
{
	public XMarket_Dialog()
	{
	}

	public string ForChosenCriteriaNotFoundAnyClanMember
	{
		get
		{
			return (string)Language.listId["id2917"];
		}
	}

	public string TotalSelected 
	{
		get
		{
			return (string)Language.listId["id1190"];
		}
	}

	public string MarchTime 
	{
		get
		{
			return (string)Language.listId["id1189"];
		}
	}

	public string ToSend 
	{
		get
		{
			return (string)Language.listId["id1192"];
		}
	}

	public string Tab_Info 
	{
		get
		{
			return (string)Language.listId["id1183"];
		}
	}

	public string Tab_ResoursesHelp 
	{
		get
		{
			return (string)Language.listId["id1184"];
		}
	}

	/// <summary>
	/// Like every getter here, Tax30 only returns the text stored under its key and computes no
	/// figure.
	/// </summary>
	public string Tax30 
	{
		get
		{
			return (string)Language.listId["id1191"];
		}
	}

	public string ReachedMaxNumberOfTradingCaravansSentAtTheSameTime 
	{
		get
		{
			return (string)Language.listId["id2816"];
		}
	}

	public string YouSendResourcesToPlayer 
	{
		get
		{
			return (string)Language.listId["id1188"];
		}
	}

	public string NoClanMemberFound 
	{
		get
		{
			return (string)Language.listId["id7723"];
		}
	}

	/// <summary>
	/// The long property name does not affect the lookup, since the text comes only from its key.
	/// </summary>
	public string TransferOfResourcesIsOnlyBetweenOneClanParticipantsCurrentlyYouArentInClanButYouCanCreateYourOwnOrJoinExisting 
	{
		get
		{
			return (string)Language.listId["id2401"];
		}
	}

	public string ImproveMarketToSendMoreResources 
	{
		get
		{
			return (string)Language.listId["id1193"];
		}
	}

	public string HelpClanParticipants 
	{
		get
		{
			return (string)Language.listId["id2400"];
		}
	}

	public string Player 
	{
		get
		{
			return (string)Language.listId["id2402"];
		}
	}
}
