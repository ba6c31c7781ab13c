/*
 * Manages the contact list over the server connection. Added, deleted and updated contact messages
 * all raise ContactsChanged, told apart by UpdateTypes. An info message raises ContactInfo with a
 * UserData parsed from usr. The request methods send add, delete, load and update commands through
 * SendAndWait, keyed by user id.
 */
namespace Server
{
    using System.Collections.Generic;
    using Data;

    public class ContactPlugin : BasePlugin
    {
        public const string CONTACT_ADDED = "cnt.add";
        public const string CONTACT_DELETED = "cnt.del";
        public const string CONTACT_INFO = "cnt.nfo";
        public const string CONTACT_UPDATED = "cnt.upd";

        public const string ADD_CONTACT = "act.cna";
        public const string DELETE_CONTACT = "act.cnd";
        public const string LOAD_CONTACT = "act.cnl";
        public const string UPDATE_CONTACT = "act.cnu";

        public ContactPlugin(ServerController server)
        {
            server.AddServerEventListener(CONTACT_ADDED, ContactAddedHandler);
            server.AddServerEventListener(CONTACT_DELETED, ContactDeletedHandler);
            server.AddServerEventListener(CONTACT_UPDATED, ContactUpdatedHandler);
            server.AddServerEventListener(CONTACT_INFO, ContactInfoHandler);
        }

        public event UpdateHandler<ContactEventData> ContactsChanged;
        public event ParameterHandler<UserData> ContactInfo;

        void ContactAddedHandler(SocketEventData data)
        {
            if (ContactsChanged != null)
                ContactsChanged(UpdateTypes.Add, new ContactEventData(data));
        }

        void ContactDeletedHandler(SocketEventData data)
        {
            if (ContactsChanged != null)
                ContactsChanged(UpdateTypes.Remove, new ContactEventData(data));
        }
        
        void ContactUpdatedHandler(SocketEventData data)
        {
            if (ContactsChanged != null)
                ContactsChanged(UpdateTypes.Update, new ContactEventData(data));
        }

        /// <summary>
        /// Reads only the usr subtree of the payload.
        /// </summary>
        void ContactInfoHandler(SocketEventData data)
        {
            if (ContactInfo != null)
                ContactInfo(new UserData(data.Data["usr"]));
        }

        #region Actions

        /// <summary>
        /// fraction defaults to 0 and is always sent as f, even when the caller omits it.
        /// </summary>
        public void AddContact(int userId, string name, string description, string photoUrl, int fraction = 0)
        {
            SendAndWait(RequestBuilder.Build(ADD_CONTACT)
                .AddParam("uid", userId)
                .AddParam("n", name)
                .AddParam("d", description)
                .AddParam("p", photoUrl)
                .AddParam("f", fraction));
        }

        /// <summary>
        /// Wraps the single id in a one-element list, so single and batch deletion share one
        /// request format.
        /// </summary>
        public void DeleteContact(int userIds)
        {
            DeleteContacts(new List<int> { userIds });
        }
        /// <summary>
        /// GetKeysArray from BasePlugin converts the ids, and they are sent together under ckk in
        /// one request.
        /// </summary>
        public void DeleteContacts(List<int> userIds)
        {
            SendAndWait(RequestBuilder.Build(DELETE_CONTACT)
                .AddParam("ckk", GetKeysArray(userIds)));
        }

        /// <summary>
        /// Sends only the user id under uid; details the server sends as cnt.nfo are raised through
        /// ContactInfo.
        /// </summary>
        public void LoadContact(int userId)
        {
            SendAndWait(RequestBuilder.Build(LOAD_CONTACT)
                .AddParam("uid", userId));
        }

        /// <summary>
        /// Only the description can be changed this way, and it is sent under d alongside uid.
        /// </summary>
        public void UpdateContact(int userId, string description)
        {
            SendAndWait(RequestBuilder.Build(UPDATE_CONTACT)
                .AddParam("uid", userId)
                .AddParam("d", description));
        }

        #endregion
    }
}
