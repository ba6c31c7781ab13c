/*
 * Parses rating socket events into lists of entries. RatingsEventData reads a page of a rating
 * (type, period, start position, count and total) from the event, then builds one RatingsData per
 * element of "rtn". UserRatingsEventData reads the UserRatingsData list in "rtu" for one period,
 * and GetRating finds an entry by type. Entry fields are read on demand from each element's JSON.
 */
using SimpleJson;
using Braredex.Vikings.Server.API;
using Server;

namespace Data
{
	public class RatingsData : BaseData
	{
		#region Properties

	    /// <summary>
	    /// пользователь
	    /// </summary>
	    public UserData User
	    {
	        get { return GetCached<UserData>("usr"); }
	    }

	    /// <summary>
	    /// очки субрейтинга
	    /// </summary>
	    public double Rating
	    {
	        // A double here, while UserRatingsData reads the same "r" key as a float.
	        get { return GetCachedDouble("r"); }
	    }

        /// <summary>
        /// место в своем коммандом рейтинге
        /// </summary>
        public string Place
        {
            // Kept as the string sent, not parsed to a number.
            get { return GetCachedString("pl"); }
        }

	    #endregion

		#region Constructor

	    public RatingsData(JSONNode data) : base(data)
	    {
	    }

	    #endregion
	}

	public class RatingsEventData
	{
		#region Properties

	    /// <summary>
	    /// тип ратинга
	    /// </summary>
	    public RatingType Type
	    {
	        get; private set;
	    }

	    /// <summary>
	    /// период
	    /// </summary>
	    public RatingPeriodType Period
	    {
	        get; private set;
	    }

	    /// <summary>
	    /// стартовая позиция
	    /// </summary>
	    public int From
	    {
	        get; private set;
	    }

	    /// <summary>
	    /// число позиций
	    /// </summary>
	    public int Count
	    {
	        get; private set;
	    }

	    /// <summary>
	    /// общее число позиций
	    /// </summary>
	    public int Total
	    {
	        get; private set;
	    }

	    /// <summary>
	    /// список
	    /// </summary>
	    public readonly System.Collections.Generic.List<RatingsData> List = new System.Collections.Generic.List<RatingsData>();

	    #endregion

		#region Constructor

	    public RatingsEventData(SocketEventData data)
		{
		    // The header fields are read before the array, so they are set even when "rtn" is
		    // missing and List stays empty.
		    Type = (RatingType) data.GetInt("rid");
		    Period = (RatingPeriodType) data.GetInt("pid");
		    From = data.GetInt("f");
		    // Count and Total are kept as sent. Nothing here ties Count to the number of entries
		    // actually parsed into List.
		    Count = data.GetInt("c");
		    Total = data.GetInt("t");

		    JSONArray ratings = data.GetArray("rtn");
		    if (ratings == null)
		    {
		        return;
		    }

		    for (int i = 0; i < ratings.Count; i++)
		    {
		        List.Add(new RatingsData(ratings[i]));
		    }
		}

	    #endregion
	}

	public class UserRatingsData : BaseData
	{
		#region Properties

	    /// <summary>
	    /// тип ратинга
	    /// </summary>
	    public RatingType Type
	    {
	        // Read from "rid" per entry, and this is the value GetRating matches.
	        get { return (RatingType) GetCachedInt("rid"); }
	    }

	    /// <summary>
	    /// очки субрейтинга
	    /// </summary>
	    public float Rating
	    {
	        get { return GetCachedFloat("r"); }
	    }

	    /// <summary>
	    /// позиция в субрейтинге
	    /// </summary>
	    public string Place
	    {
	        get { return GetCachedString("pl"); }
	    }

	    #endregion

		#region Constructor

	    public UserRatingsData(JSONNode data)
            : base(data) { }

	    #endregion
	}

	public class UserRatingsEventData
	{
		#region Properties

	    /// <summary>
	    /// период
	    /// </summary>
	    public RatingPeriodType Period
	    {
	        get; private set;
	    }

	    /// <summary>
	    /// список
	    /// </summary>
	    public readonly System.Collections.Generic.List<UserRatingsData> List = new System.Collections.Generic.List<UserRatingsData>();

	    #endregion

		#region Constructor

	    public UserRatingsEventData(SocketEventData data)
		{
		    // Set before the array check, so it holds even when List ends up empty.
		    Period = (RatingPeriodType) data.GetInt("pid");

		    JSONArray ratings = data.GetArray("rtu");
		    if (ratings == null)
		    {
		        return;
		    }

		    for (int i = 0; i < ratings.Count; i++)
		    {
		        List.Add(new UserRatingsData(ratings[i]));
		    }
		}

	    #endregion

		#region Methods

	    /// <summary>
	    /// Linear scan that returns the first entry with a matching Type, or null if none matches.
	    /// With duplicates, later entries are never returned: for types [2, 5, 2], GetRating(2)
	    /// gives the first entry.
	    /// </summary>
	    public UserRatingsData GetRating(RatingType type)
		{
		    for (int i = 0; i < List.Count; i++)
		    {
                UserRatingsData rating = List[i];
		        if (rating.Type == type)
		        {
		            return rating;
		        }
		    }

		    return null;
		}

	    #endregion
	}
}
