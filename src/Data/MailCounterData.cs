using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// How many mails a group holds and how many are unread: "gid", "c", "ur".
    /// </summary>
    public class MailCounterData : BaseData
    {
        public MailCounterData(JSONNode data) : base(data)
        {
        }

        public MailGroup Group
        {
            get { return (MailGroup)GetCachedInt("gid"); }
        }

        public int Count
        {
            get { return GetCachedInt("c"); }
        }

        public int Unread
        {
            get { return GetCachedInt("ur"); }
        }
    }
}
