using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Report and system mails listed, opened or added, from the "mls" array.
    /// </summary>
    public class MailReportEventData
    {
        public readonly List<ReportMailData> List = new List<ReportMailData>();

        public MailReportEventData(SocketEventData data)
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
