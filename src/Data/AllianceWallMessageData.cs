using System;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A message on the alliance wall. Keys: "mkk" key (as the remove request sends it), "usr"
    /// author, "dt" date (unix seconds, UTC), "m" text.
    /// </summary>
    public class AllianceWallMessageData : BaseData
    {
        public AllianceWallMessageData(JSONNode data) : base(data)
        {
        }

        public string Key
        {
            get { return GetCachedString("mkk"); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public DateTime Date
        {
            get { return UnixTime.ToDate(GetCachedLong("dt")); }
        }

        public string Message
        {
            get { return GetCachedString("m"); }
        }
    }
}
