using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Battle reports added to the alliance's list, from the "mls" array.
    /// </summary>
    public class AllianceBattleMailAddEventData
    {
        public readonly List<ReportMailData> List = new List<ReportMailData>();

        public AllianceBattleMailAddEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("mls");
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                List.Add(new ReportMailData(array[i]));
            }
        }
    }
}
