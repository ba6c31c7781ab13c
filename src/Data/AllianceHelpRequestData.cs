using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A request for the alliance's help with a building, research or recovery, timed by the
    /// process it speeds up. Keys: "k" request id (as the complete request sends it back), "ht"
    /// help type, "pk" key of the process (the "ckk"/"ekk" the create requests send), "cid" city,
    /// "bid" building, "rt" research, "lvl" level, "hc" helpers so far, "mh" helpers at most,
    /// "usr" who asks, "t"/"s" the timer. An entry of the "ids" list of a deletion may be the
    /// bare request id instead of a node.
    /// </summary>
    public class AllianceHelpRequestData : TimerData
    {
        public AllianceHelpRequestData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        public override string TimerKey
        {
            get { return RequestId; }
        }

        public string RequestId
        {
            get { return Contains("k") ? GetCachedString("k") : _data.Value; }
        }

        public HelpType Type
        {
            get { return (HelpType)GetCachedInt("ht"); }
        }

        public string ProcessKey
        {
            get { return GetCachedString("pk"); }
        }

        public override int CityId
        {
            get { return GetCachedInt("cid"); }
            set { SetCached("cid", value); }
        }

        public int BuildingId
        {
            get { return GetCachedInt("bid"); }
        }

        public ResearchType ResearchType
        {
            get { return (ResearchType)GetCachedInt("rt"); }
        }

        public int Level
        {
            get { return GetCachedInt("lvl"); }
        }

        public int HelpersCount
        {
            get { return GetCachedInt("hc"); }
        }

        public int MaxHelpers
        {
            get { return GetCachedInt("mh"); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public void UpdateHelpPoints(int helpersCount)
        {
            SetCached("hc", helpersCount);
        }
    }
}
