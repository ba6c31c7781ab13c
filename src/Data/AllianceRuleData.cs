using SimpleJson;

namespace Data
{
    /// <summary>
    /// A rule of the alliance. Keys as the rule requests send them: "id" (a string), "pos"
    /// position, "ttl" title, "txt" text. Rules sort by their position.
    /// </summary>
    public class AllianceRuleData : BaseData, System.IComparable<AllianceRuleData>
    {
        public AllianceRuleData(JSONNode data) : base(data)
        {
        }

        public string Id
        {
            get { return GetCachedString("id"); }
        }

        public int Position
        {
            get { return GetCachedInt("pos"); }
        }

        public string Title
        {
            get { return GetCachedString("ttl"); }
        }

        public string Text
        {
            get { return GetCachedString("txt"); }
        }

        public int CompareTo(AllianceRuleData other)
        {
            return Position.CompareTo(other.Position);
        }
    }
}
