/*
 * Daily bonus present list for one city type, taken from the first element of "lcp".
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    public class DailyBonusPresentData : BaseData
    {
        /// <summary>
        /// The base receives data["lcp"][0], so every getter reads keys from that element, not from
        /// the outer node.
        /// </summary>
        public DailyBonusPresentData(JSONNode data) : base(data["lcp"][0])
        {
        }

        public CityType CityType
        {
            get { return (CityType) GetCachedInt("cid"); }   
        }

        public ArrayData<PresentData> Presents
        {
            get { return GetCached<ArrayData<PresentData>>("prs"); }
        }
    }
}
