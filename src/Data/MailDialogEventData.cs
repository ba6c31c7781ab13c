/*
 * Turns one socket event into a list of dialog mails, one per element of its mails array, in array
 * order.
 */
using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Private dialogs listed or changed, from the "mls" array.
    /// </summary>
    public class MailDialogEventData
    {
        /// <summary>
        /// Never null; empty when the event has no such array.
        /// </summary>
        public readonly List<DialogMailData> List = new List<DialogMailData>();

        public MailDialogEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("mls");
            // A missing array leaves the list empty instead of failing.
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                List.Add(new DialogMailData(array[i]));
            }
        }
    }
}
