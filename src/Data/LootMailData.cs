using SimpleJson;

namespace Data
{
    /// <summary>
    /// Resources gathered at a location: "atk" the party, "g" gold, "mc" whether the march came
    /// back, "lcn" the location, "rss" the resources, "ac" how often the troops were attacked there.
    /// </summary>
    public class LootMailData : BaseData
    {
        public LootMailData(JSONNode data) : base(data)
        {
        }

        public BattlePartyData Attacker
        {
            get { return GetCached<BattlePartyData>("atk"); }
        }

        public int Gold
        {
            get { return GetCachedInt("g"); }
        }

        public bool MarchCompleted
        {
            get { return GetCachedBool("mc"); }
        }

        public LocationData Location
        {
            get { return GetCached<LocationData>("lcn"); }
        }

        public BattleResourceData Resources
        {
            get { return GetCached<BattleResourceData>("rss"); }
        }

        public int AttacksCount
        {
            get { return GetCachedInt("ac"); }
        }
    }
}
