using SimpleJson;

namespace Data
{
    /// <summary>
    /// How many assaults of the alliance the user may join: "jc".
    /// </summary>
    public class AssaultCountData : BaseData
    {
        public AssaultCountData(JSONNode data) : base(data)
        {
        }

        public int JoinCount
        {
            get { return GetCachedInt("jc"); }
        }
    }
}
