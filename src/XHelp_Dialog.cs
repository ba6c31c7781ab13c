/// <summary>
/// Returns three localized captions, each looked up in Language.listId by fixed key on every read.
/// </summary>
public class XHelp_Dialog
{
	public string Forces
	{
		get
		{
			return Language.listId["id2845"];
		}
	}

	public string Buildings
	{
		get
		{
			return Language.listId["id2844"];
		}
	}

	public string CityOfPlayer
	{
		get
		{
			return Language.listId["id2843"];
		}
	}
}
