using System;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// One message of a dialog: "dir" in or out, "m" text, "dt" date (unix seconds, UTC).
    /// </summary>
    public class MailMessageData : BaseData
    {
        public MailMessageData(JSONNode data) : base(data)
        {
        }

        public MailDirection Direction
        {
            get { return (MailDirection)GetCachedInt("dir"); }
        }

        public string Message
        {
            get { return GetCachedString("m"); }
        }

        public DateTime Date
        {
            get { return UnixTime.ToDate(GetCachedLong("dt")); }
        }
    }
}
