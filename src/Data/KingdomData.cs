/*
 * Kingdom entry: id and map position are copied eagerly into public fields, while skin, location
 * count, name, wonder, king and registration time are read lazily. GetSkin resolves display info
 * through KingdomHelper.
 */
using System;
using SimpleJson;

namespace Data
{
    public class KingdomData : BaseData
    {
        public int KingdomId;
        public Point Point;

        public KingdomData (JSONNode data) : base(data)
        {
            // KingdomId and Point are plain fields, so they are fixed at construction and can be
            // reassigned by callers.
            KingdomId = data ["kid"].AsInt;
            Point = new Point (data ["x"].AsInt, data ["y"].AsInt);
        }

        public int SkinId {
            get {
                return GetCachedInt ("sid");
            }
        }

        public int LocationsCount {
            get {
                return GetCachedInt ("cts");
            }
        }

        public string Name {
            get {
                return GetCachedString ("n");
            }
        }

        public int WonderType {
            get {
                return GetCachedInt ("wid");
            }
        }

        public UserData King {
            get {
                return GetCached<UserData> ("usr");
            }
        }

        public DateTime Registered {
            get {
                // "r" holds unsigned Unix seconds and is converted to a local DateTime.
                return GetCachedUInt ("r").UnixTimeToLocal ();
            }
        }

        /// <summary>
        /// The lookup is keyed by KingdomId, not by SkinId.
        /// </summary>
        public KingdomHelper.KingdomInfo GetSkin ()
        {
            return KingdomHelper.GetKingdom(KingdomId);
        }
    }
}
