using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// One location of the world map as the server sends it (the "lcn" node of a user, an entry of
    /// a sector's "cs" list). Keys: "x", "y", "kid" point and kingdom, "lt" location type, "lvl"
    /// level, "nm" name, "cid" city id, "usr" owner, "ws" wonder state, "wst" seconds the wonder
    /// state lasts, "dgn" dignity, "dgt" seconds the dignity lasts, "skn" city skin, "lr" monster
    /// lair, "lm"/"lp" lair model and preview, "fir" in fire, "mid"/"mti" monster and its timer
    /// id, "mh" monster health, "mpr" monster presents, "mln"/"mld" monster names and descriptions
    /// by language, "rq" resource quantity, "gkt" seconds left of the gold mine, "bst" boosts.
    /// Times count from the moment the node was received.
    /// </summary>
    public class LocationData : BaseData
    {
        private Point _point;
        private Dictionary<BoostType, BoostData> _boosts;
        private Dictionary<string, string> _names;
        private Dictionary<string, string> _descriptions;

        public LocationData(JSONNode data) : this(data, DateTime.Now)
        {
        }

        public LocationData(JSONNode data, DateTime receiveTime) : base(data)
        {
            ReceiveTime = receiveTime;
        }

        public DateTime ReceiveTime { get; private set; }

        public Point Point
        {
            get
            {
                if (_point == null)
                {
                    _point = new Point(GetCachedInt("x"), GetCachedInt("y"), KingdomId);
                }
                return _point;
            }
        }

        public int KingdomId
        {
            get { return GetCachedInt("kid"); }
        }

        public LocationType Type
        {
            get { return (LocationType)GetCachedInt("lt"); }
        }

        public int Level
        {
            get { return GetCachedInt("lvl"); }
        }

        public string Name
        {
            get { return GetCachedString("nm"); }
        }

        public int CityId
        {
            get { return GetCachedInt("cid"); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public WonderLocationState WonderState
        {
            get { return (WonderLocationState)GetCachedInt("ws"); }
        }

        public bool IsWonder
        {
            get { return Type == LocationType.Wonder; }
        }

        public int StateTimeSeconds
        {
            get { return (int)LeftTime("wst"); }
        }

        public DignityId DignityId
        {
            get { return (DignityId)GetCachedInt("dgn"); }
        }

        public float DignityLeftTime
        {
            get { return LeftTime("dgt"); }
        }

        public int CitySkinId
        {
            get { return GetCachedInt("skn"); }
        }

        public bool IsMonsterLair
        {
            get { return GetCachedBool("lr"); }
        }

        public string LairModel
        {
            get { return GetCachedString("lm"); }
        }

        public string LairPreview
        {
            get { return GetCachedString("lp"); }
        }

        public bool InFire
        {
            get { return GetCachedBool("fir"); }
        }

        public int MonsterId
        {
            get { return GetCachedInt("mid"); }
        }

        public int MonsterTimeId
        {
            get { return GetCachedInt("mti"); }
        }

        public double MonsterHealth
        {
            get { return GetCachedDouble("mh"); }
        }

        public ArrayData<PresentData> MonsterPresents
        {
            get { return GetCached<ArrayData<PresentData>>("mpr"); }
        }

        public Dictionary<string, string> MonsterLocationNames
        {
            get { return _names ?? (_names = ReadStrings("mln")); }
        }

        public Dictionary<string, string> MonsterLocationDescription
        {
            get { return _descriptions ?? (_descriptions = ReadStrings("mld")); }
        }

        public int ResourceQuantity
        {
            get { return GetCachedInt("rq"); }
        }

        public float GoldMineKbLeftTime
        {
            get { return LeftTime("gkt"); }
        }

        /// <summary>
        /// Active boosts of the location by type, each timed from the receive time.
        /// </summary>
        public Dictionary<BoostType, BoostData> Boosts
        {
            get
            {
                if (_boosts == null)
                {
                    _boosts = new Dictionary<BoostType, BoostData>();
                    JSONArray array = Contains("bst") ? GetJsonNode("bst").AsArray : null;
                    if (array != null)
                    {
                        for (int i = 0; i < array.Count; i++)
                        {
                            var boost = new BoostData(array[i], ReceiveTime);
                            _boosts[boost.Id] = boost;
                        }
                    }
                }
                return _boosts;
            }
        }

        public override void Update(BaseData data)
        {
            base.Update(data);
            var location = data as LocationData;
            if (location != null)
            {
                ReceiveTime = location.ReceiveTime;
            }
            _point = null;
            _boosts = null;
            _names = null;
            _descriptions = null;
        }

        /// <summary>
        /// A location made on the client for the tutorial's first march: a level 1 resource field
        /// at the given point, which the march attacks for its resources (the grab button the
        /// tutorial spotlights in its dialog).
        /// </summary>
        public static LocationData GetDemo(Point point)
        {
            JSONClass node = MakeNode(point, LocationType.HumanResourceField);
            node["lvl"] = 1;
            return new LocationData(node);
        }

        /// <summary>
        /// An empty location at the given point.
        /// </summary>
        public static LocationData GetEmpty(Point point)
        {
            return new LocationData(MakeNode(point, LocationType.Empty));
        }

        private static JSONClass MakeNode(Point point, LocationType type)
        {
            var node = new JSONClass();
            node["x"] = point.X;
            node["y"] = point.Y;
            node["kid"] = point.Z;
            node["lt"] = (int)type;
            return node;
        }

        private float LeftTime(string key)
        {
            float left = GetCachedFloat(key) - (float)(DateTime.Now - ReceiveTime).TotalSeconds;
            return left > 0 ? left : 0;
        }

        private Dictionary<string, string> ReadStrings(string key)
        {
            var result = new Dictionary<string, string>();
            if (!Contains(key))
            {
                return result;
            }
            JSONNode node = GetJsonNode(key);
            foreach (string lang in node.GetKeys())
            {
                result[lang] = node[lang].Value;
            }
            return result;
        }
    }
}
