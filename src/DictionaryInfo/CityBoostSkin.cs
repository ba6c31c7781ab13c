/*
 * Reads a city skin: its id, the preview, model and category icon from the first "citySkinsTabs"
 * entry, and a map from boost type to boost value.
 */
using SimpleJson;
using System.Collections.Generic;

namespace DictionaryInfo
{
    public class CityBoostSkin
    {
        public CityBoostSkin(JSONNode json)
        {
            Id = json["id"].AsInt;
            // Only tab index 0 is read; any later tabs are ignored.
            Preview = (string)json["citySkinsTabs"][0]["preview"];
            Model = (string)json["citySkinsTabs"][0]["model"];
            CategoryIcon = (string)json["citySkinsTabs"][0]["categoryIcon"];
            Boosts = new Dictionary<int, double>();

            var count = json["boosts"].AsArray.Count;
            var boosts = json["boosts"].AsArray;
            // Add throws if two boosts share a boostType.
            for (var i = 0; i < count; i++)
                Boosts.Add(boosts[i]["boostType"].AsInt, boosts[i]["boostValue"].AsDouble);
        }

        public int Id { get; set; }
        public string Preview { get; set; }
        public string Model { get; set; }
        public string CategoryIcon { get; set; }
        public Dictionary<int, double> Boosts { get; set; }
    }
}
