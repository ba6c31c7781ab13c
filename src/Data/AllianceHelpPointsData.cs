using System;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The loyalty and valour points the user earned today by helping, and the time until the
    /// count starts again. Keys: "lp" loyalty, "vp" valour, "t"/"s" the timer.
    /// </summary>
    public class AllianceHelpPointsData : TimerData
    {
        public AllianceHelpPointsData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        public int Loyalty
        {
            get { return GetCachedInt("lp"); }
        }

        public int Valor
        {
            get { return GetCachedInt("vp"); }
        }
    }
}
