using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A page of the alliance list. Keys: "aln" the alliances, "cnt" how many alliances the game
    /// holds.
    /// </summary>
    public class AllianceEventData
    {
        public readonly List<AllianceData> Alliances = new List<AllianceData>();

        public AllianceEventData(SocketEventData data)
        {
            AlliancesCountInGame = data.GetInt("cnt");
            JSONArray array = data.GetArray("aln");
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                Alliances.Add(new AllianceData(array[i]));
            }
        }

        public int AlliancesCountInGame { get; private set; }
    }
}
