/// <summary>
/// Provides six read-only texts, each looked up in Language.listId on every read.
/// </summary>
public class XStronghold_Statistics_Power_Screen
{
	public string Forces => Language.listId["id2574"];

	/// <summary>
	/// Its key, id222, lies outside the id2572 to id2576 range the other five use.
	/// </summary>
	public string Quests => Language.listId["id222"];

	public string Researches => Language.listId["id2573"];

	public string Buildings => Language.listId["id2575"];

	public string Hero => Language.listId["id2576"];

	public string TotalPower => Language.listId["id2572"];
	}
