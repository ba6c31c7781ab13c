/*
 * Daily bonus timer built from the first entry of the "lct" array. It reads that entry's bonus
 * key, city type and activation time.
 */
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    public class DailyBonusData : TimerData
    {
        public DailyBonusData(JSONNode data, DateTime ReceiveTime) : base(data, ReceiveTime)
        {
            // Only element 0 of "lct" is used; any further entries are ignored.
            var cityData = data["lct"][0];
            DailyBonusKey = cityData["lti"].AsInt;
            CityType = (CityType)cityData["cid"].AsInt;
            ActivateTime = cityData["t"].AsInt;
            // This call comes after the fields are filled, so Time already returns ActivateTime.
            ProcessTime(ReceiveTime);
        }

        public CityType CityType { get; private set; }

        public int DailyBonusKey { get; private set; }

        public int ActivateTime { get; private set; }

        public override float Time
        {
            get { return ActivateTime; }
        }
    }
}
