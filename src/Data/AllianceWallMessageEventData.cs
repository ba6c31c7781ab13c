using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Messages added to or removed from the alliance wall, from the "msg" array.
    /// </summary>
    public class AllianceWallMessageEventData
    {
        public readonly List<AllianceWallMessageData> List = new List<AllianceWallMessageData>();

        public AllianceWallMessageEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("msg");
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                List.Add(new AllianceWallMessageData(array[i]));
            }
        }
    }
}
