/*
 * Timer-backed boost entry giving its boost type from "bid", its integer value and the item id
 * behind it, each reading 0 when the field is missing.
 */
#region

using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

#endregion

namespace Data
{
    public class BoostData : TimerData
    {
        #region ctor

        public BoostData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        #endregion

        #region Properties

        public BoostType Id
        {
            get { return (BoostType)GetCachedInt("bid"); }
        }

        public int Value
        {
            get { return GetCachedInt("v"); }
        }

        public int BoostItemId
        {
            get { return GetCachedInt("iid"); }
        }

        #endregion
    }
}
