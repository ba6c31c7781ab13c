using System;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A request to join an alliance, sent by a user or by the alliance. Keys: "mkk" the key the
    /// accept, decline and cancel requests send back, "tid" the direction (MessageType Incoming or
    /// Outgoing), "dt" the date (unix seconds, UTC), "usr" the user, "aln" the alliance.
    /// </summary>
    public class AllianceRequestData : BaseData
    {
        public AllianceRequestData(JSONNode data) : base(data)
        {
        }

        public string Key
        {
            get { return GetCachedString("mkk"); }
        }

        public MessageType Type
        {
            get { return (MessageType)GetCachedInt("tid"); }
        }

        public DateTime Date
        {
            get { return UnixTime.ToDate(GetCachedLong("dt")); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public AllianceData Alliance
        {
            get { return GetCached<AllianceData>("aln"); }
        }
    }
}
