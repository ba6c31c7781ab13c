/// <summary>
/// Supplies the display text for a fixed set of named entries. Each read-only property looks up its
/// own key in the shared Language.listId table at read time and casts the result to string, with no
/// stored state or caching.
/// </summary>
public class XFB_Connect_Dialog
{
	public XFB_Connect_Dialog()
	{
	}

	public string NotLinked
	{
		get { return (string)Language.listId["id1714"]; }
	}

	public string Win_ChangeName
	{
		get { return (string)Language.listId["id11900"]; }
	}

	public string LinkYourGameProfileToFacebookConnectServiceAndYouWillBeAbleToControlItFromAnyDeviceWithoutLosingPreviouslyAchievedProgress
	{
		// The long identifier is only a member name. The returned text is whatever the table holds
		// under "id1715", whatever the name says.
		get { return (string)Language.listId["id1715"]; }
	}

	public string SuccessfulActivateFBConnect
	{
		get { return (string)Language.listId["id6342"]; }
	}

	public string ServiceLinked
	{
		get { return (string)Language.listId["id1718"]; }
	}

	public string ActivatedFollowingFacebookAccount
	{
		get { return (string)Language.listId["id1719"]; }
	}

	public string PlayerRewardText
	{
		get { return (string)Language.listId["id6343"]; }
	}

	public string ForLinkingToFacebookConnectYouWillGetSpecialReward
	{
		get { return (string)Language.listId["id1716"]; }
	}

	public string Win_Name
	{
		get { return (string)Language.listId["id1713"]; }
	}
}
