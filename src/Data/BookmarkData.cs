/*
 * Wraps a map bookmark: kingdom, key, type and map point are copied into plain fields when it is
 * built and again after each Update, while name, description and monster fields are read from the
 * JSON on demand. The event class builds one per entry of a socket event's "bkm" array.
 */
#region

using System.Collections.Generic;
using Server;
using SimpleJson;

#endregion

namespace Data
{
    public class BookmarkData : BaseData
    {
        #region ctor

        public BookmarkData(JSONNode data) : base(data)
        {
            InitBookmark();
        }

        #endregion

        #region Variables

        public int KingdomId;
        public int Key;
        public int Type;
        /// <summary>
        /// Stays a default Point unless the bookmark has a user with a location, in which case that
        /// location's Point object is used.
        /// </summary>
        public Point Point = new Point();

        #endregion

        #region Properties

        public string Name
        {
            get { return GetCachedString("n"); }
        }

        public string Description
        {
            get { return GetCachedString("m"); }
        }

        public int MonsterId
        {
            get { return GetCachedInt("mn"); }
        }

        public string LocationPreviewUrl
        {
            get { return GetCachedString("lpr"); }
        }

        public int MonsterTimeId
        {
            get { return GetCachedInt("eid"); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// User and its location come from GetCached, which Update has just emptied, so after a
        /// merge they are rebuilt from the new JSON; if either is missing, Point keeps its previous
        /// value.
        /// </summary>
        private void InitBookmark()
        {
            KingdomId = GetCachedInt("kid");
            Key = GetCachedInt("bkk");
            Type = GetCachedInt("bt");

            UserData userData = User;
            if (userData == null) return;

            LocationData userLocation = userData.Location;
            if (userLocation == null) return;

            Point = userLocation.Point;
        }

        public override void Update(BaseData data)
        {
            base.Update(data);

            InitBookmark();
        }

        #endregion
    }

    public class BookmarkEventData
    {
        #region Properties

        public readonly List<BookmarkData> List = new List<BookmarkData>();

        #endregion

        #region ctor

        public BookmarkEventData(SocketEventData data)
        {
            JSONArray bookmarks = data.GetArray("bkm");
            if (bookmarks == null) return;

            foreach (JSONNode n in bookmarks)
            {
                List.Add(new BookmarkData(n));
            }
        }

        #endregion
    }
}
