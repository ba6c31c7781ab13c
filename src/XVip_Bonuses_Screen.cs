/*
 * Supplies localized text for a VIP bonuses screen: a lazily built JSONArray of bonus descriptions
 * plus several single-string properties. The list is assembled once per instance from
 * Language.listId and then reused, while each string property looks up its key again on every
 * read. As a result, changes to Language.listId made after the first BonusList read show up in the
 * single strings but not in the cached list.
 */
using UnityEngine;
using SimpleJson;


public class XVip_Bonuses_Screen
{
    public XVip_Bonuses_Screen()
    {
    
    }
    #region BonusList
    /// <summary>
    /// Backing cache for BonusList, null until the first read and then holding the same array for
    /// the life of this instance.
    /// </summary>
    JSONArray _BonusList;
    /// <summary>
    /// Returns the cached array when there is one; otherwise it fills a new array in a fixed order,
    /// so callers can address each bonus text by its position.
    /// </summary>
    public JSONArray BonusList
    {
        get
        {
            // Later reads return this same object, so any caller that adds to or edits the array
            // changes what every later reader of this instance sees.
            if (_BonusList != null)
                return _BonusList;

            _BonusList = new JSONArray();

			// Order sets the indices: the 28 consecutive keys id3421 to id3448 take indices 0 to
			// 27, then id657, id658 and id1710 take indices 28, 29 and 30.
			_BonusList.Add(Language.listId["id3421"]);
			_BonusList.Add(Language.listId["id3422"]);
			_BonusList.Add(Language.listId["id3423"]);
			_BonusList.Add(Language.listId["id3424"]);
			_BonusList.Add(Language.listId["id3425"]);
			_BonusList.Add(Language.listId["id3426"]);
			_BonusList.Add(Language.listId["id3427"]);
			_BonusList.Add(Language.listId["id3428"]);
			_BonusList.Add(Language.listId["id3429"]);
			_BonusList.Add(Language.listId["id3430"]);
			_BonusList.Add(Language.listId["id3431"]);
			_BonusList.Add(Language.listId["id3432"]);
			_BonusList.Add(Language.listId["id3433"]);
			_BonusList.Add(Language.listId["id3434"]);
			_BonusList.Add(Language.listId["id3435"]);
			_BonusList.Add(Language.listId["id3436"]);
			_BonusList.Add(Language.listId["id3437"]);
			_BonusList.Add(Language.listId["id3438"]);
			_BonusList.Add(Language.listId["id3439"]);
			_BonusList.Add(Language.listId["id3440"]);
			_BonusList.Add(Language.listId["id3441"]);
			_BonusList.Add(Language.listId["id3442"]);
			_BonusList.Add(Language.listId["id3443"]);
			_BonusList.Add(Language.listId["id3444"]);
			_BonusList.Add(Language.listId["id3445"]);
			_BonusList.Add(Language.listId["id3446"]);
			_BonusList.Add(Language.listId["id3447"]);
			_BonusList.Add(Language.listId["id3448"]);
            _BonusList.Add(Language.listId["id657"]);
            _BonusList.Add(Language.listId["id658"]);
            _BonusList.Add(Language.listId["id1710"]);
            // The keys id11554 through id11588 fill indices 31 to 65, bringing the total to 66
            // entries.
            _BonusList.Add(Language.listId["id11554"]);
            _BonusList.Add(Language.listId["id11555"]);
            _BonusList.Add(Language.listId["id11556"]);
            _BonusList.Add(Language.listId["id11557"]);
            _BonusList.Add(Language.listId["id11558"]);
            _BonusList.Add(Language.listId["id11559"]);
            _BonusList.Add(Language.listId["id11560"]);
            _BonusList.Add(Language.listId["id11561"]);
            _BonusList.Add(Language.listId["id11562"]);
            _BonusList.Add(Language.listId["id11563"]);
            _BonusList.Add(Language.listId["id11564"]);
            _BonusList.Add(Language.listId["id11565"]);
            _BonusList.Add(Language.listId["id11566"]);
            _BonusList.Add(Language.listId["id11567"]);
            _BonusList.Add(Language.listId["id11568"]);
            _BonusList.Add(Language.listId["id11569"]);
            _BonusList.Add(Language.listId["id11570"]);
            _BonusList.Add(Language.listId["id11571"]);
            _BonusList.Add(Language.listId["id11572"]);
            _BonusList.Add(Language.listId["id11573"]);
            _BonusList.Add(Language.listId["id11574"]);
            _BonusList.Add(Language.listId["id11575"]);
            _BonusList.Add(Language.listId["id11576"]);
            _BonusList.Add(Language.listId["id11577"]);
            _BonusList.Add(Language.listId["id11578"]);
            _BonusList.Add(Language.listId["id11579"]);
            _BonusList.Add(Language.listId["id11580"]);
            _BonusList.Add(Language.listId["id11581"]);
            _BonusList.Add(Language.listId["id11582"]);
            _BonusList.Add(Language.listId["id11583"]);
            _BonusList.Add(Language.listId["id11584"]);
            _BonusList.Add(Language.listId["id11585"]);
            _BonusList.Add(Language.listId["id11586"]);
            _BonusList.Add(Language.listId["id11587"]);
            _BonusList.Add(Language.listId["id11588"]);

            return _BonusList;
        }
    }
    #endregion

    /// <summary>
    /// This property and the ones after it read Language.listId on every access and cache nothing,
    /// unlike BonusList.
    /// </summary>
    public string Activated
    {
        get
        {
            return Language.listId["id2945"];
        }
    }

    public string CurrentLevel
    {
        get
        {
            return Language.listId["id2947"];
        }
    }

    public string Win_Name
    {
        get
        {
            return Language.listId["id2943"];
        }
    }

    public string NotEnoughVipPoints
    {
        get
        {
            return Language.listId["id2946"];
        }
    }

    public string Level
    {
        get
        {
            return Language.listId["id2944"];
        }
    }
}
