using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The ids of the alliances and users the requests concern, by request kind. Key "req": an
    /// array of {"tid": MessageType, "ids": [int, ...]}.
    /// </summary>
    public class AllianceShortRequestEventData
    {
        public readonly Dictionary<MessageType, List<int>> Dictionary = new Dictionary<MessageType, List<int>>();

        public AllianceShortRequestEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("req");
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                var ids = new List<int>();
                JSONArray idArray = array[i]["ids"].AsArray;
                if (idArray != null)
                {
                    for (int j = 0; j < idArray.Count; j++)
                    {
                        ids.Add(idArray[j].AsInt);
                    }
                }
                Dictionary[(MessageType)array[i]["tid"].AsInt] = ids;
            }
        }
    }
}
