using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A page of one dialog's messages: "mkk" the dialog, "c" how many messages it holds, "msg"
    /// the messages of the page.
    /// </summary>
    public class MailDialogLoadData
    {
        public readonly List<MailMessageData> List = new List<MailMessageData>();

        public MailDialogLoadData(SocketEventData data)
        {
            Key = data.GetString("mkk");
            Count = data.GetInt("c");
            JSONArray array = data.GetArray("msg");
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Count; i++)
            {
                List.Add(new MailMessageData(array[i]));
            }
        }

        public string Key { get; private set; }

        public int Count { get; private set; }
    }
}
