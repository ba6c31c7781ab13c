/*
 * Builds three lists of unit text from Language.listId: names, short descriptions and full
 * descriptions. Each list is a JSONArray created on its first read and then cached, so later reads
 * return the same instance and keep the text from that first read. All three lists hold 31
 * entries, added in the same grouped order, so one unit index selects the matching position in
 * each. Callers share the cached arrays, so an edit made through one read is seen by every later
 * read.
 */
using UnityEngine;
using SimpleJson;

public class XUnits
{
	/// <summary>
	/// This stays null until Name is first read, and after that it is never rebuilt.
	/// </summary>
	private JSONArray _Name;
	public JSONArray Name
	{
		get
		{
			// The list is built only on the first call. A later change to the table does not reach
			// this cached list.
			if(_Name == null)
			{
				_Name = new JSONArray();
				// The first 17 entries are id72 through id88. After them come two keys, four
				// groups of six, giving 31 entries in all.
				_Name.Add(Language.listId["id72"]);
				_Name.Add(Language.listId["id73"]);
				_Name.Add(Language.listId["id74"]);
				_Name.Add(Language.listId["id75"]);
				_Name.Add(Language.listId["id76"]);
				_Name.Add(Language.listId["id77"]);
				_Name.Add(Language.listId["id78"]);
				_Name.Add(Language.listId["id79"]);
				_Name.Add(Language.listId["id80"]);
				_Name.Add(Language.listId["id81"]);
				_Name.Add(Language.listId["id82"]);
				_Name.Add(Language.listId["id83"]);
				_Name.Add(Language.listId["id84"]);
				_Name.Add(Language.listId["id85"]);
				_Name.Add(Language.listId["id86"]);
				_Name.Add(Language.listId["id87"]);
				_Name.Add(Language.listId["id88"]);
				// These two keys are not consecutive (id1024 and id1027). Index 17 reads id1024
				// and index 18 reads id1027.
				_Name.Add(Language.listId["id1024"]);
				_Name.Add(Language.listId["id1027"]);
				_Name.Add(Language.listId["id6146"]);
				_Name.Add(Language.listId["id6147"]);
				_Name.Add(Language.listId["id6148"]);
				_Name.Add(Language.listId["id6149"]);
				_Name.Add(Language.listId["id6150"]);
				_Name.Add(Language.listId["id6151"]);
				// Indexes 25 to 30 are id11619 through id11624, so index 30 is the last valid one.
				_Name.Add(Language.listId["id11619"]);
				_Name.Add(Language.listId["id11620"]);
				_Name.Add(Language.listId["id11621"]);
				_Name.Add(Language.listId["id11622"]);
				_Name.Add(Language.listId["id11623"]);
				_Name.Add(Language.listId["id11624"]);
			}
			return _Name;
		}
	}
	/// <summary>
	/// Holds a cached list built the same way as _Name, with the same 31-entry layout.
	/// </summary>
	private JSONArray _Description_short;
	public JSONArray Description_short
	{
		get
		{
			if(_Description_short == null)
			{
				_Description_short = new JSONArray();
				// Index 0 here (id182) pairs with Name index 0 (id72), and index 30 (id11618)
				// pairs with Name index 30 (id11624).
				_Description_short.Add(Language.listId["id182"]);
				_Description_short.Add(Language.listId["id183"]);
				_Description_short.Add(Language.listId["id184"]);
				_Description_short.Add(Language.listId["id185"]);
				_Description_short.Add(Language.listId["id186"]);
				_Description_short.Add(Language.listId["id187"]);
				_Description_short.Add(Language.listId["id188"]);
				_Description_short.Add(Language.listId["id189"]);
				_Description_short.Add(Language.listId["id190"]);
				_Description_short.Add(Language.listId["id191"]);
				_Description_short.Add(Language.listId["id192"]);
				_Description_short.Add(Language.listId["id193"]);
				_Description_short.Add(Language.listId["id194"]);
				_Description_short.Add(Language.listId["id195"]);
				_Description_short.Add(Language.listId["id196"]);
				_Description_short.Add(Language.listId["id197"]);
				_Description_short.Add(Language.listId["id198"]);
				// At index 17 this list reads id1025, Name reads id1024 and Description_full reads
				// id1028. The lists line up by position, not by key number.
				_Description_short.Add(Language.listId["id1025"]);
				_Description_short.Add(Language.listId["id1026"]);
				_Description_short.Add(Language.listId["id6140"]);
				_Description_short.Add(Language.listId["id6141"]);
				_Description_short.Add(Language.listId["id6142"]);
				_Description_short.Add(Language.listId["id6143"]);
				_Description_short.Add(Language.listId["id6144"]);
				_Description_short.Add(Language.listId["id6145"]);
				_Description_short.Add(Language.listId["id11613"]);
				_Description_short.Add(Language.listId["id11614"]);
				_Description_short.Add(Language.listId["id11615"]);
				_Description_short.Add(Language.listId["id11616"]);
				_Description_short.Add(Language.listId["id11617"]);
				_Description_short.Add(Language.listId["id11618"]);
			}
			return _Description_short;
		}
	}
	/// <summary>
	/// Holds a cached list built the same way as _Name and _Description_short.
	/// </summary>
	private JSONArray _Description_full;
	public JSONArray Description_full
	{
		get
		{
			if(_Description_full == null)
			{
				_Description_full = new JSONArray();
				// This list starts at id165 and runs through id181 for indexes 0 to 16, matching
				// the 17-entry first group of the other two lists.
				_Description_full.Add(Language.listId["id165"]);
				_Description_full.Add(Language.listId["id166"]);
				_Description_full.Add(Language.listId["id167"]);
				_Description_full.Add(Language.listId["id168"]);
				_Description_full.Add(Language.listId["id169"]);
				_Description_full.Add(Language.listId["id170"]);
				_Description_full.Add(Language.listId["id171"]);
				_Description_full.Add(Language.listId["id172"]);
				_Description_full.Add(Language.listId["id173"]);
				_Description_full.Add(Language.listId["id174"]);
				_Description_full.Add(Language.listId["id175"]);
				_Description_full.Add(Language.listId["id176"]);
				_Description_full.Add(Language.listId["id177"]);
				_Description_full.Add(Language.listId["id178"]);
				_Description_full.Add(Language.listId["id179"]);
				_Description_full.Add(Language.listId["id180"]);
				_Description_full.Add(Language.listId["id181"]);
				// Indexes 17 and 18 read id1028 and id1029, followed by id6134 to id6139 and
				// id11607 to id11612, ending at index 30.
				_Description_full.Add(Language.listId["id1028"]);
				_Description_full.Add(Language.listId["id1029"]);
				_Description_full.Add(Language.listId["id6134"]);
				_Description_full.Add(Language.listId["id6135"]);
				_Description_full.Add(Language.listId["id6136"]);
				_Description_full.Add(Language.listId["id6137"]);
				_Description_full.Add(Language.listId["id6138"]);
				_Description_full.Add(Language.listId["id6139"]);
				_Description_full.Add(Language.listId["id11607"]);
				_Description_full.Add(Language.listId["id11608"]);
				_Description_full.Add(Language.listId["id11609"]);
				_Description_full.Add(Language.listId["id11610"]);
				_Description_full.Add(Language.listId["id11611"]);
				_Description_full.Add(Language.listId["id11612"]);
			}
			return _Description_full;
		}
	}
}
