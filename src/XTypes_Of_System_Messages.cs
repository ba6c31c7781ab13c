/// <summary>
/// Provides two lists of system-message texts, Title and Message, taken from the shared
/// Language.listId table. Each property builds its JSONArray on first read, stores it in a private
/// field and returns that stored array on every later read, so changes to the table after that read
/// do not reach the lists. Both lists get 37 entries, so an index in range for one is in range for
/// the other.
/// </summary>
public class XTypes_Of_System_Messages
{
	/// <summary>
	/// Cache behind Message: null until the first read, then the filled array.
	/// </summary>
	private SimpleJson.JSONArray _Message;

	/// <summary>
	/// Cache behind Title, under the same rule.
	/// </summary>
	private SimpleJson.JSONArray _Title;

	public XTypes_Of_System_Messages()
	{
	}

	public SimpleJson.JSONArray Message
	{
		get
		{
			// A non-null field means an earlier read already filled the list, so no lookups run.
			bool flag = this._Message != null;
			SimpleJson.JSONArray result;
			if (flag)
			{
				result = this._Message;
			}
			else
			{
				// The array is stored in the field before its 37 entries are added; keys are not
				// in numeric order (id3458 precedes id1692), so each entry's index comes from the
				// position of its Add line, and inserting, removing or sorting lines moves every
				// later entry.
				this._Message = new SimpleJson.JSONArray();
				this._Message.Add(Language.listId["id1290"]);
				this._Message.Add(Language.listId["id1291"]);
				this._Message.Add(Language.listId["id1292"]);
				this._Message.Add(Language.listId["id1293"]);
				this._Message.Add(Language.listId["id1294"]);
				this._Message.Add(Language.listId["id1295"]);
				this._Message.Add(Language.listId["id1296"]);
				this._Message.Add(Language.listId["id1297"]);
				this._Message.Add(Language.listId["id1298"]);
				this._Message.Add(Language.listId["id1299"]);
				this._Message.Add(Language.listId["id1300"]);
				this._Message.Add(Language.listId["id2398"]);
				this._Message.Add(Language.listId["id2399"]);
				this._Message.Add(Language.listId["id3458"]);
				this._Message.Add(Language.listId["id1692"]);
				this._Message.Add(Language.listId["id1693"]);
				this._Message.Add(Language.listId["id1694"]);
				this._Message.Add(Language.listId["id1695"]);
				this._Message.Add(Language.listId["id5808"]);
				this._Message.Add(Language.listId["id5809"]);
				this._Message.Add(Language.listId["id6007"]);
				this._Message.Add(Language.listId["id6008"]);
				this._Message.Add(Language.listId["id6418"]);
				this._Message.Add(Language.listId["id6434"]);
				this._Message.Add(Language.listId["id6435"]);
				this._Message.Add(Language.listId["id6436"]);
				this._Message.Add(Language.listId["id6437"]);
				this._Message.Add(Language.listId["id6438"]);
				this._Message.Add(Language.listId["id8168"]);
				this._Message.Add(Language.listId["id11492"]);
				this._Message.Add(Language.listId["id11493"]);
				this._Message.Add(Language.listId["id11507"]);
				this._Message.Add(Language.listId["id11509"]);
				this._Message.Add(Language.listId["id11752"]);
				this._Message.Add(Language.listId["id12560"]);
				this._Message.Add(Language.listId["id13319"]);
				this._Message.Add(Language.listId["id13379"]);
				result = this._Message;
			}
			return result;
		}
	}

	public SimpleJson.JSONArray Title
	{
		get
		{
			// Same cache check as Message.
			bool flag = this._Title != null;
			SimpleJson.JSONArray result;
			if (flag)
			{
				result = this._Title;
			}
			else
			{
				// Title also gets 37 entries in a non-numeric key order (id3457 precedes id1688),
				// matching Message in length; a line added to one list without a counterpart in
				// the other leaves them different lengths.
				this._Title = new SimpleJson.JSONArray();
				this._Title.Add(Language.listId["id1279"]);
				this._Title.Add(Language.listId["id1280"]);
				this._Title.Add(Language.listId["id1281"]);
				this._Title.Add(Language.listId["id1282"]);
				this._Title.Add(Language.listId["id1283"]);
				this._Title.Add(Language.listId["id1284"]);
				this._Title.Add(Language.listId["id1285"]);
				this._Title.Add(Language.listId["id1286"]);
				this._Title.Add(Language.listId["id1287"]);
				this._Title.Add(Language.listId["id1288"]);
				this._Title.Add(Language.listId["id1289"]);
				this._Title.Add(Language.listId["id2396"]);
				this._Title.Add(Language.listId["id2397"]);
				this._Title.Add(Language.listId["id3457"]);
				this._Title.Add(Language.listId["id1688"]);
				this._Title.Add(Language.listId["id1689"]);
				this._Title.Add(Language.listId["id1690"]);
				this._Title.Add(Language.listId["id1691"]);
				this._Title.Add(Language.listId["id5810"]);
				this._Title.Add(Language.listId["id5811"]);
				this._Title.Add(Language.listId["id6009"]);
				this._Title.Add(Language.listId["id6010"]);
				this._Title.Add(Language.listId["id6439"]);
				this._Title.Add(Language.listId["id6440"]);
				this._Title.Add(Language.listId["id6441"]);
				this._Title.Add(Language.listId["id6442"]);
				this._Title.Add(Language.listId["id6443"]);
				this._Title.Add(Language.listId["id6444"]);
				this._Title.Add(Language.listId["id8169"]);
				this._Title.Add(Language.listId["id11494"]);
				this._Title.Add(Language.listId["id11495"]);
				this._Title.Add(Language.listId["id11508"]);
				this._Title.Add(Language.listId["id11510"]);
				this._Title.Add(Language.listId["id11751"]);
				this._Title.Add(Language.listId["id12561"]);
				this._Title.Add(Language.listId["id13320"]);
				this._Title.Add(Language.listId["id13380"]);
				// After this assignment the field holds the filled list for the life of the
				// instance.
				result = this._Title;
			}
			return result;
		}
	}
}
