using System;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// One entry of the alliance market's history. Keys: "usr" who, "act" action (the list marks 1
    /// apart from the others), "iid" item, "c" count, "p" price, "dt" date (unix seconds, UTC).
    /// </summary>
    public class AllianceMarketHistoryData : BaseData
    {
        public AllianceMarketHistoryData(JSONNode data) : base(data)
        {
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public int Action
        {
            get { return GetCachedInt("act"); }
        }

        public int ItemId
        {
            get { return GetCachedInt("iid"); }
        }

        public int Count
        {
            get { return GetCachedInt("c"); }
        }

        public int Price
        {
            get { return GetCachedInt("p"); }
        }

        /// <summary>
        /// The purchase date as the server writes it; AllianceMarketHistoryItem parses it.
        /// </summary>
        public string Date
        {
            get { return GetCachedString("dt"); }
        }
    }
}
