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
        public readonly Dictionary<MessageType, Request> Dictionary = new Dictionary<MessageType, Request>();

        /// <summary>
        /// The ids of one request kind.
        /// </summary>
        public class Request
        {
            public readonly List<int> Alliances = new List<int>();
        }

        public AllianceShortRequestEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("req");
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                var request = new Request();
                JSONArray idArray = array[i]["ids"].AsArray;
                if (idArray != null)
                {
                    for (int j = 0; j < idArray.Count; j++)
                    {
                        request.Alliances.Add(idArray[j].AsInt);
                    }
                }
                Dictionary[(MessageType)array[i]["tid"].AsInt] = request;
            }
        }
    }
}
