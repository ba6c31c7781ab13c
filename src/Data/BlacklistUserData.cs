/*
 * Wraps one blacklisted user's JSON as contact data (id, name, photo, description, Fraction) and
 * builds the nested location and alliance on demand; the event class turns a socket event's "blk"
 * array into a list of these.
 */
#region

using System.Collections.Generic;
using Server;

#endregion

namespace Data
{
    public class BlacklistUserData : BaseData , IContactData
    {
        #region ctor

        public BlacklistUserData(SimpleJson.JSONNode data) : base(data)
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

        public string Photo
        {
            get { return GetCachedString("ph"); }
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
        /// Built from "lcn" on first read and cached until the next Update; null when the field is
        /// absent.
        /// </summary>
        public LocationData Location
        {
            get { return GetCached<LocationData>("lcn"); }
        }

        public AllianceData Alliance
        {
            get { return GetCached<AllianceData>("aln"); }
        }

        #endregion
    }

    public class BlacklistUserEventData
    {
        #region Properties

        public readonly List<BlacklistUserData> List = new List<BlacklistUserData>();

        #endregion

        #region ctor

        public BlacklistUserEventData(SocketEventData data)
        {
            var users = data.GetArray("blk");
            // A missing "blk" array leaves the list empty.
            if (users == null) return;

            foreach (SimpleJson.JSONNode n in users)
            {
                List.Add(new BlacklistUserData(n));
            }
        }

        #endregion
    }
}
