using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Battle reports removed from the alliance's list: the "mls" array, each with its "mkk" key.
    /// </summary>
    public class AllianceBattleMailRemoveEventData
    {
        public readonly List<ReportMailData> List = new List<ReportMailData>();

        public AllianceBattleMailRemoveEventData(SocketEventData data)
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
