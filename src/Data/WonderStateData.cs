/*
 * Wonder location status: the state enum from "sid", the state time from "sts" and the owning
 * alliance id from "aid".
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    public class WonderStateData : BaseData
    {
        public WonderStateData(JSONNode data) : base(data)
        {}

        public WonderLocationState State
        {
            get { return (WonderLocationState)GetCachedInt("sid"); }  
        }

        public int StateTime
        {
            get { return GetCachedInt("sts"); }
        }

        public int AllianceId
        {
            get { return GetCachedInt("aid"); }
        }
    }
}
