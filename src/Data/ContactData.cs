/*
 * Wraps a contact's JSON (user id, name, description, Fraction and photo URL) as IContactData,
 * reading each field on demand with empty defaults; the event class builds one per entry of a
 * socket event's "cnt" array and leaves the list empty when that array is missing.
 */
#region

using System.Collections.Generic;
using Server;

#endregion

namespace Data
{
    public class ContactData : BaseData, IContactData
    {
        #region ctor

        public ContactData(SimpleJson.JSONNode data) : base(data)
        {
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return GetCachedInt("uid"); }
        }

        public string Name
        {
            get { return GetCachedString("n"); }
        }

        public string Description
        {
            get { return GetCachedString("d"); }
        }

        public int Fraction
        {
            get{ return GetCachedInt("f"); }
        }

        /// <summary>
        /// Reads the same "ph" field that BlacklistUserData returns as Photo.
        /// </summary>
        public string PhotoUrl
        {
            get { return GetCachedString("ph"); }
        }

        #endregion
    }

    public class ContactEventData
    {
        #region Properties

        public readonly List<ContactData> List = new List<ContactData>();

        #endregion

        #region ctor

        public ContactEventData(SocketEventData data)
        {
            var users = data.GetArray("cnt");
            if (users == null) return;

            foreach (SimpleJson.JSONNode n in users)
            {
                List.Add(new ContactData(n));
            }
        }

        #endregion
    }
}
