using SimpleJson;

namespace Data
{
    /// <summary>
    /// A private dialog: the MailData keys, "msg" its last message, "mc" how many messages it
    /// holds (the client counts new ones in between updates).
    /// </summary>
    public class DialogMailData : MailData
    {
        private int? _messageCount;

        public DialogMailData(JSONNode data) : base(data)
        {
        }

        public MailMessageData Message
        {
            get { return GetCached<MailMessageData>("msg"); }
        }

        public int MessageCount
        {
            get { return _messageCount ?? GetCachedInt("mc"); }
            set { _messageCount = value; }
        }

        public override void Update(BaseData data)
        {
            base.Update(data);
            var mail = data as DialogMailData;
            _messageCount = mail != null ? mail._messageCount : null;
        }
    }
}
