using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The wall around one alliance's city: the map cells it covers, each with the sides of the cell
    /// the wall runs along.
    /// Keys: "aid" alliance id, "kid" kingdom, "ws" array of wall cells, each with "x", "y" and
    /// "f" (the cell's WallFlags).
    /// </summary>
    public class AllianceCityWallInfo : BaseData
    {
        private Dictionary<Point, WallFlags> _walls;

        public AllianceCityWallInfo(JSONNode data) : base(data)
        {
        }

        public int AllianceId
        {
            get { return GetCachedInt("aid"); }
        }

        public int KingdomId
        {
            get { return GetCachedInt("kid"); }
        }

        /// <summary>
        /// The wall cells, keyed by their point in the kingdom (Z is the kingdom id). Built once.
        /// </summary>
        public Dictionary<Point, WallFlags> GetWalls()
        {
            if (_walls != null)
            {
                return _walls;
            }
            _walls = new Dictionary<Point, WallFlags>();
            JSONArray array = Contains("ws") ? GetJsonNode("ws").AsArray : null;
            if (array == null)
            {
                return _walls;
            }
            for (int i = 0; i < array.Count; i++)
            {
                var cell = array[i];
                _walls[new Point(cell["x"].AsInt, cell["y"].AsInt, KingdomId)] = (WallFlags)cell["f"].AsInt;
            }
            return _walls;
        }

        /// <summary>
        /// Two infos are equal when they are of the same alliance and cover the same cells with the
        /// same sides.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as AllianceCityWallInfo;
            if (other == null || other.AllianceId != AllianceId)
            {
                return false;
            }
            var walls = GetWalls();
            var otherWalls = other.GetWalls();
            if (walls.Count != otherWalls.Count)
            {
                return false;
            }
            foreach (var wall in walls)
            {
                WallFlags flags;
                if (!otherWalls.TryGetValue(wall.Key, out flags) || flags != wall.Value)
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return AllianceId;
        }

        public override void Update(BaseData data)
        {
            base.Update(data);
            _walls = null;
        }
    }
}
