/// <summary>
/// Exposes one dialog's texts as read-only properties that each look up a fixed key in the shared
/// Language.listId table and cast the entry to string on every read, so nothing is cached and a
/// change to the table shows on the next read.
/// </summary>
public class XAcquaintanceWithPlayer_Dialog
{
	public XAcquaintanceWithPlayer_Dialog()
	{
	}

	public string Name
	{
		get
		{
			return (string)Language.listId["id2377"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2376"];
		}
	}

	public string GetValuablePrizeAndOpportunityToUseYourPhotoInGameWithFacebookConnect
	{
		get
		{
			return (string)Language.listId["id2380"];
		}
	}

	public string PhotoFromFacebook
	{
		get
		{
			return (string)Language.listId["id2382"];
		}
	}

	public string YouSuccessfullyLoggedInFacebookAndActivatedFacebookConnectOpportunities
	{
		get
		{
			return (string)Language.listId["id2383"];
		}
	}

	public string NameOnFacebook
	{
		get
		{
			return (string)Language.listId["id2379"];
		}
	}

	public string Icon
	{
		get
		{
			return (string)Language.listId["id2378"];
		}
	}
}
