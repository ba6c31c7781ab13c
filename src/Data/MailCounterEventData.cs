using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The mail counters of the groups that changed, from the "cnt" array.
    /// </summary>
    public class MailCounterEventData
    {
        public readonly List<MailCounterData> List = new List<MailCounterData>();

        public MailCounterEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("cnt");
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                List.Add(new MailCounterData(array[i]));
            }
        }
    }
}
