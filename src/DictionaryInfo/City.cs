/*
 * Reads a city definition: its id plus one Builder for each entry of the "builders" array, kept in
 * array order.
 */
using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
    public class City
    {
        public readonly List<Builder> Builders = new List<Builder>();

        public City(JSONNode data)
        {
            Id = data["id"].AsInt;

            var builders = data["builders"].AsArray;
            foreach(JSONNode builder in builders)
            {
                Builders.Add(new Builder(builder));
            }
        }

        public int Id { get; private set; }
    }
}
