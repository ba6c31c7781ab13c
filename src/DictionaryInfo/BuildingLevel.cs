using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// A level of a building. Beyond the Level keys: "bonuses" [{"bonusType", "value"}],
    /// "presents" [{"presentType", "itemId", "count"}] given on reaching it, "searchRadius" of a
    /// watchtower. An alliance building's levels hold no presents.
    /// </summary>
    public class BuildingLevel : Level
    {
        public readonly Dictionary<BuildingBonusType, double> Bonuses = new Dictionary<BuildingBonusType, double>();

        public BuildingLevel(JSONNode data, bool isAllianceBuilding)
            : base(data)
        {
            SearchRadius = data["searchRadius"].AsInt;

            JSONArray bonuses = data["bonuses"].AsArray;
            if (bonuses != null)
            {
                foreach (JSONNode bonus in bonuses)
                {
                    Bonuses[(BuildingBonusType)bonus["bonusType"].AsInt] = bonus["value"].AsDouble;
                }
            }

            JSONArray presents = data["presents"].AsArray;
            if (isAllianceBuilding || presents == null)
            {
                return;
            }
            BuildingPresents = new List<BuildingLevelPresent>();
            foreach (JSONNode present in presents)
            {
                BuildingPresents.Add(new BuildingLevelPresent((PresentType)present["presentType"].AsInt,
                    present["itemId"].AsInt, present["count"].AsInt));
            }
        }

        public int SearchRadius { get; private set; }

        public List<BuildingLevelPresent> BuildingPresents { get; private set; }
    }
}
