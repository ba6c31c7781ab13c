/// <summary>
/// Serves one screen's labels as properties that each cast the Language.listId entry under a fixed
/// key to string on every read; the instance holds no state, so any number of instances return the
/// same texts.
/// </summary>
public class XAlliance_PlayerIn_ChangeName_Screen
{
	public XAlliance_PlayerIn_ChangeName_Screen()
	{
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2150"];
		}
	}

	public string WithHelpOfItemChangeClanNameYouCanChangeTagAndClanName
	{
		get
		{
			return (string)Language.listId["id2154"];
		}
	}

	public string to20Symbols
	{
		get
		{
			return (string)Language.listId["id12348"];
		}
	}

	public string TagOfClan
	{
		get
		{
			return (string)Language.listId["id2151"];
		}
	}

	public string From3To5Symbols
	{
		get
		{
			return (string)Language.listId["id2373"];
		}
	}

	public string NameOfClanUpTo20Symbols
	{
		get
		{
			return (string)Language.listId["id2153"];
		}
	}
}
