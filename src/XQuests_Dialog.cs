/*
 * Offers the quests dialog's texts. String properties are looked up in Language.listId by a fixed
 * key on each read, and the QuestsCategory list is built once on first access and then reused.
 */
using SimpleJson;

public class XQuests_Dialog
{
	private JSONArray _QuestsCategory;

	public string QuestReward => (string)Language.listId["id1928"];

	public string Recommended => (string)Language.listId["id1920"];

	public string AvailableQuest => (string)Language.listId["id11362"];

	public string RecomendedQuest => (string)Language.listId["id11361"];

	public string Done => (string)Language.listId["id1921"];

	public string Connected_Win_Name => (string)Language.listId["id1927"];

	public string CompletedQuest => (string)Language.listId["id11363"];

	public string Win_Name => (string)Language.listId["id1926"];

	/// <summary>
	/// The eight categories use consecutive keys from id1091 to id1098 in order, so index i holds
	/// the entry for id(1091 + i). For example, index 3 is id1094, and index 8 or higher is past
	/// the end.
	/// </summary>
	public JSONArray QuestsCategory
	{
		get
		{
			if (this._QuestsCategory != null) return this._QuestsCategory;
			this._QuestsCategory = new JSONArray();
			this._QuestsCategory.Add(Language.listId["id1091"]);
			this._QuestsCategory.Add(Language.listId["id1092"]);
			this._QuestsCategory.Add(Language.listId["id1093"]);
			this._QuestsCategory.Add(Language.listId["id1094"]);
			this._QuestsCategory.Add(Language.listId["id1095"]);
			this._QuestsCategory.Add(Language.listId["id1096"]);
			this._QuestsCategory.Add(Language.listId["id1097"]);
			this._QuestsCategory.Add(Language.listId["id1098"]);
			return this._QuestsCategory;
		}
	}
}
