using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A change of alliance city walls: the walls that stand now, and the one taken down, if any.
    /// Keys: "ws" array of AllianceCityWallInfo, "rw" the removed wall (only its "aid" matters).
    /// </summary>
    public class AllianceCityWallLocationsData
    {
        /// <summary>
        /// The walls by alliance id.
        /// </summary>
        public readonly Dictionary<int, AllianceCityWallInfo> Walls = new Dictionary<int, AllianceCityWallInfo>();

        /// <summary>
        /// Null when no wall was removed.
        /// </summary>
        public readonly AllianceCityWallInfo RemovedWall;

        public AllianceCityWallLocationsData(SocketEventData data)
        {
            JSONArray array = data.GetArray("ws");
            if (array != null)
            {
                for (int i = 0; i < array.Count; i++)
                {
                    var wall = new AllianceCityWallInfo(array[i]);
                    Walls[wall.AllianceId] = wall;
                }
            }
            if (data.Data != null && data.Data.ContainsKey("rw"))
            {
                RemovedWall = new AllianceCityWallInfo(data.Data["rw"]);
            }
        }
    }
}
