/*
 * Builds a dignity rank from a JSON node. It reads the id, name and image URL, plus a table of
 * boosts keyed by boost type with one VipLevelBoostData for each entry of the "boosts" array.
 */
using System.Collections.Generic;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    public class Dignity
    {
        public Dignity(JSONNode data)
        {
            Id = (DignityId)data["_id"].AsInt;
            Name = (string)data["name"];
            Image = (string)data["imgUrl"];
            Boosts = new Dictionary<BoostType, VipLevelBoostData>();

            // Add throws on a repeated BoostType, so each boost type may appear only once in the
            // array.
            foreach (JSONNode nodeData in data["boosts"].AsArray)
            {
                var boost = new VipLevelBoostData(nodeData);
                Boosts.Add(boost.BoostType, boost);
            }
        }

        public DignityId Id { get; private set; }

        public string Name { get; private set; }

        public string Image { get; private set; }

        public Dictionary<BoostType, VipLevelBoostData> Boosts { get; set; }

    }
}
