using System;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A mail of any group. Keys: "mkk" key, "gid" group, "tid" type, "ur" unread, "al" an
    /// alliance mail, "dt" date (unix seconds, UTC), "usr" the other user. Unread may be set on
    /// the client until the next update from the server.
    /// </summary>
    public class MailData : BaseData
    {
        private bool? _unread;

        public MailData(JSONNode data) : base(data)
        {
        }

        public string Key
        {
            get { return GetCachedString("mkk"); }
        }

        public MailGroup Group
        {
            get { return (MailGroup)GetCachedInt("gid"); }
        }

        public MailType Type
        {
            get { return (MailType)GetCachedInt("tid"); }
        }

        public bool Unread
        {
            get { return _unread ?? GetCachedBool("ur"); }
            set { _unread = value; }
        }

        public bool IsAlliance
        {
            get { return GetCachedBool("al"); }
        }

        public DateTime Date
        {
            get { return UnixTime.ToDate(GetCachedLong("dt")); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public override void Update(BaseData data)
        {
            base.Update(data);
            var mail = data as MailData;
            _unread = mail != null ? mail._unread : null;
        }
    }
}
