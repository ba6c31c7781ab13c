/*
 * Fills Resources once, in the constructor, so later reads see the amounts as they were received.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Resources carried or taken, from an array of {"rid": resource, "v": amount}.
    /// </summary>
    public class BattleResourceData : BaseData
    {
        public readonly Dictionary<ResourceType, long> Resources = new Dictionary<ResourceType, long>();

        public BattleResourceData(JSONNode data) : base(data)
        {
            // When the node gives no array, Resources stays empty.
            JSONArray array = data.AsArray;
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                // Assigning by index rather than Add means a repeated resource keeps its last
                // amount: "rid" 1 with 50, then 80, gives 80 instead of throwing.
                Resources[(ResourceType)array[i]["rid"].AsInt] = array[i]["v"].AsLong;
            }
        }
    }
}
