/*
 * Parses a location type along with its levels, keyed by level id. A location whose levels array
 * is empty gets per-fraction icons from FractionIcons instead.
 */
namespace DictionaryInfo
{
    using System.Collections.Generic;

    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class Location
    {
        public Dictionary<int, string> EmptyLocationIcons = new Dictionary<int, string>();

        public Dictionary<int, LocationLevel> Levels = new Dictionary<int, LocationLevel>();

        public Location(JSONNode data)
        {
            this.Type = (LocationType)data["locationType"].AsInt;
            this.Name = data["name"].Value;

            var levels = data["levels"].AsArray;
            // A missing levels array returns early and leaves both maps empty.
            if (levels == null)
            {
                return;
            }

            if (levels.Count <= 0)
            {
                var fraction = data["FractionIcons"].AsArray;
                foreach (JSONNode node in fraction)
                {
                    this.EmptyLocationIcons[Dictionary.GetFraction(node)] = node["icon"].Value;
                }
            }

            foreach (JSONNode node in levels)
            {
                var location = new LocationLevel(node);
                // Levels that share an id overwrite earlier ones, so the last one wins.
                this.Levels[location.Id] = location;
            }
        }

        public LocationType Type { get; private set; }

        public string Name { get; private set; }
    }
}
