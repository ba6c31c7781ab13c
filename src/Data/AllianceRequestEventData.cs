using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Alliance requests. Keys: "req" the requests, "lst" true when they are the whole list rather
    /// than a change.
    /// </summary>
    public class AllianceRequestEventData
    {
        public readonly List<AllianceRequestData> List = new List<AllianceRequestData>();

        public AllianceRequestEventData(SocketEventData data)
        {
            IsList = data.GetBool("lst");
            JSONArray array = data.GetArray("req");
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                List.Add(new AllianceRequestData(array[i]));
            }
        }

        public bool IsList { get; private set; }
    }
}
