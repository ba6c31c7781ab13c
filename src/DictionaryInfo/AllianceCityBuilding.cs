/*
 * Extends the shared building description with alliance data read from JSON. The base constructor
 * reads "placementType" as its placement key. This constructor adds the alliance building type,
 * store icons per fraction, the level table and an optional resource conversion pair.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

using AllianceBuildingType = Braredex.Vikings.Server.API.Dictionary.AllianceBuildingType;

namespace DictionaryInfo
{
    /// <summary>
    /// Список зданий альянсового города.
    /// </summary>
    public class AllianceCityBuilding : Building
    {
        public AllianceCityBuilding(JSONNode data)
            : base(data, "placementType")
        {
            AllianceBuildingType = (AllianceBuildingType)data["buildingType"].AsInt;

            var icons = data["fractionStoreIcons"].AsArray;
            foreach(JSONNode icon in icons)
            {
                // Each icon entry's fraction, resolved by Dictionary.GetFraction, keys its icon
                // path; a repeated fraction overwrites the earlier icon.
                StoreIcons[Dictionary.GetFraction(icon)] = icon["icon"].Value;
            }

            var levelsData = data["levels"].AsArray;
            // Discards the maximum read by the base constructor, so MaxLevel reflects only the
            // listed levels; for example, ids 1, 3 and 2 give 3.
            MaxLevel = 0;
            for(int i = 0, length = levelsData.Count; i < length; i++)
            {
                JSONNode levelData = levelsData[i];
                var level = new BuildingLevel(levelData, true);
                // Add throws if two levels share an id.
                Levels.Add(level.Id, level);

                if(level.Id > MaxLevel)
                {
                    MaxLevel = level.Id;
                }
            }
            // Either key may be absent, and then the zero value of the enum is used.
            ConvertResource = (ResourceType)(data.ContainsKey("convertResource") ? data["convertResource"].AsInt : 0);
            ResultResource = (AllianceResourceType)(data.ContainsKey("resultResource") ? data["resultResource"].AsInt : 0);
        }

        public ResourceType ConvertResource { get; private set; }
        public AllianceResourceType ResultResource { get; private set; }
    }
}
