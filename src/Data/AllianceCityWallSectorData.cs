using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The alliance city walls that cross one map sector.
    /// Keys: "sx", "sy", "kid" the sector (as in WorldSectorData), "ws" array of AllianceCityWallInfo.
    /// </summary>
    public class AllianceCityWallSectorData : WorldSectorDataBase
    {
        /// <summary>
        /// The walls by alliance id.
        /// </summary>
        public readonly Dictionary<int, AllianceCityWallInfo> Walls = new Dictionary<int, AllianceCityWallInfo>();

        public AllianceCityWallSectorData(SocketEventData data) : base(data)
        {
            JSONArray array = data.GetArray("ws");
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                var wall = new AllianceCityWallInfo(array[i]);
                Walls[wall.AllianceId] = wall;
            }
        }
    }
}
