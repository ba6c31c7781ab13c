using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The alliance's gift list, from the "gft" array, timed from the event's receive time.
    /// </summary>
    public class AllianceGiftEventData
    {
        public readonly List<AllianceGiftData> Gifts = new List<AllianceGiftData>();

        public AllianceGiftEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("gft");
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                Gifts.Add(new AllianceGiftData(array[i], data.ReceiveTime));
            }
        }
    }
}
