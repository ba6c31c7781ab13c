using SimpleJson;

namespace Data
{
    /// <summary>
    /// The city of an alliance as its info shows it (the "cty" node of an alliance).
    /// Keys: "lvl" level (0: no city yet), "x", "y", "kid" where it stands.
    /// </summary>
    public class AllianceCityInfoData : BaseData
    {
        private Point _location;

        public AllianceCityInfoData(JSONNode data) : base(data)
        {
        }

        public int Level
        {
            get { return GetCachedInt("lvl"); }
        }

        public Point Location
        {
            get { return _location ?? (_location = new Point(GetCachedInt("x"), GetCachedInt("y"), GetCachedInt("kid"))); }
        }

        public override void Update(BaseData data)
        {
            base.Update(data);
            _location = null;
        }
    }
}
