/*
 * Timer data for one dignity: its id, state, end times, holder and remaining seconds.
 */
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    public class DignityInfoData : TimerData
    {
        public DignityInfoData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        { }

        public DignityId DignityId
        {
            get { return (DignityId)GetCachedInt("did"); }
        }

        public DignityState DignityState
        {
            get { return (DignityState)GetCachedInt("pkk"); }
        }

        public int DignityEndTime
        {
            get { return GetCachedInt("st"); }
        }

        public int UserDignityEndTime
        {
            get { return GetCachedInt("t"); }
        }

        public int UserDignityTotalTime
        {
            get { return GetCachedInt("S"); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        /// <summary>
        /// The timer key is the numeric dignity id as text; for example, id 3 gives "3".
        /// </summary>
        public override string TimerKey
        {
            get { return  ((int)DignityId).ToString(); }
        }

        /// <summary>
        /// This subtracts ServerTime from DignityEndTime. For example, an end time of 1000 and a
        /// server time of 900 give 100, and the result goes negative once the end time has passed.
        /// </summary>
        public int DignityLeftSeconds
        {
            get { return DignityEndTime - ServerTime; }
        }
    }
}
