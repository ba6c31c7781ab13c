/*
 * Adds three floats (mining speed, the time to restore the location, and its capacity) to the
 * fields the Level base reads from the same node.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class LocationLevel : Level
    {
        public LocationLevel(JSONNode data)
            : base(data)
        {
            this.MiningSpeed = data["miningSpeed"].AsFloat;
            this.RestoreLocationTime = data["restoreLocationTime"].AsFloat;
            this.Capacity = data["capacity"].AsFloat;
        }

        public float Capacity { get; private set; }

        public float RestoreLocationTime { get; private set; }

        public float MiningSpeed { get; private set; }
    }
}
