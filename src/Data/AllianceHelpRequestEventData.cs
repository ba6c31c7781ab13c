using System;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Help requests of an alliance event (its "hur", "hrq" or "ids" array), timed from the
    /// event's receive time.
    /// </summary>
    public class AllianceHelpRequestEventData
    {
        public readonly List<AllianceHelpRequestData> List = new List<AllianceHelpRequestData>();

        public AllianceHelpRequestEventData(JSONNode data, DateTime receiveTime)
        {
            JSONArray array = data != null ? data.AsArray : null;
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                List.Add(new AllianceHelpRequestData(array[i], receiveTime));
            }
        }
    }
}
