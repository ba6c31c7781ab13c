/*
 * Builds ItemData entries from a socket event's "itm" array, with no entries when the array is
 * absent.
 */
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class ItemEventData
    {
        public readonly List<ItemData> List = new List<ItemData>();

        public ItemEventData(Server.SocketEventData data)
        {
            var node = data.GetArray("itm");
            if (node == null) return;
            foreach (var item in node)
            {
                List.Add(new ItemData(item));
            }
        }
    }
}
