using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// A building of the player's city. Beyond the Building keys: "buildingType", "placement"
    /// (its placement type), "levels" (BuildingLevel), "fractionStoreIcons" [{"fraction",
    /// "icon"}]. The highest level read sets MaxLevel.
    /// </summary>
    public class CityBuilding : Building
    {
        public CityBuilding(JSONNode data)
            : base(data, "placement")
        {
            Type = (BuildingType)data["buildingType"].AsInt;

            JSONArray icons = data["fractionStoreIcons"].AsArray;
            if (icons != null)
            {
                foreach (JSONNode icon in icons)
                {
                    StoreIcons[Dictionary.GetFraction(icon)] = icon["icon"].Value;
                }
            }

            JSONArray levels = data["levels"].AsArray;
            if (levels == null)
            {
                return;
            }
            foreach (JSONNode levelData in levels)
            {
                var level = new BuildingLevel(levelData, false);
                Levels[level.Id] = level;
                if (level.Id > MaxLevel)
                {
                    MaxLevel = level.Id;
                }
            }
        }
    }
}
