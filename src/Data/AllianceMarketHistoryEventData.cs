/*
 * Turns the "hst" array of a socket event into one AllianceMarketHistoryData per entry, kept in
 * Alliances in the order the server sent them.
 */
using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A page of the alliance market's history, from the "hst" array.
    /// </summary>
    public class AllianceMarketHistoryEventData
    {
        public readonly List<AllianceMarketHistoryData> Alliances = new List<AllianceMarketHistoryData>();

        public AllianceMarketHistoryEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("hst");
            // Without a "hst" array the page is just empty; nothing throws.
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                Alliances.Add(new AllianceMarketHistoryData(array[i]));
            }
        }
    }
}
