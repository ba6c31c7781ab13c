using SimpleJson;

namespace Data
{
    /// <summary>
    /// Resources sent between users: "snd" sender, "rcv" receiver, "rss" the resources.
    /// </summary>
    public class ResourcesMailData : BaseData
    {
        public ResourcesMailData(JSONNode data) : base(data)
        {
        }

        public UserData Sender
        {
            get { return GetCached<UserData>("snd"); }
        }

        public UserData Receiver
        {
            get { return GetCached<UserData>("rcv"); }
        }

        public BattleResourceData Resources
        {
            get { return GetCached<BattleResourceData>("rss"); }
        }
    }
}
