using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// An alliance (the "aln" node). Keys, as the create request sends them where it names them:
    /// "aid" id, "n" name, "t" tag, "g" crest, "d" description, "l" language, "sid" status,
    /// "rid" the current user's role in it, "ldr" leader, "mmb" members, "mc" member count,
    /// "mm" member limit, "pwr" power, "rp" rating place (-1 when not rated), "cty" its city.
    /// </summary>
    public class AllianceData : BaseData
    {
        public AllianceData(JSONNode data) : base(data)
        {
        }

        public int Id
        {
            get { return GetCachedInt("aid"); }
        }

        public string Name
        {
            get { return GetCachedString("n"); }
        }

        public string Tag
        {
            get { return GetCachedString("t"); }
        }

        public string Gerb
        {
            get { return GetCachedString("g"); }
        }

        public string Description
        {
            get { return GetCachedString("d"); }
        }

        public string Language
        {
            get { return GetCachedString("l"); }
        }

        public AllianceStatusType AllianceStatus
        {
            get { return (AllianceStatusType)GetCachedInt("sid"); }
        }

        public AllianceMemberRoleType MemberRole
        {
            get { return (AllianceMemberRoleType)GetCachedInt("rid"); }
        }

        public UserData Leader
        {
            get { return GetCached<UserData>("ldr"); }
        }

        public ArrayData<AllianceMemberData> Members
        {
            get { return GetCached<ArrayData<AllianceMemberData>>("mmb"); }
        }

        public int MembersCount
        {
            get { return GetCachedInt("mc"); }
        }

        public int MaxMembers
        {
            get { return GetCachedInt("mm"); }
        }

        public double Power
        {
            get { return GetCachedDouble("pwr"); }
        }

        public int RatingPlace
        {
            get { return GetCachedInt("rp"); }
        }

        public AllianceCityInfoData CityInfo
        {
            get { return GetCached<AllianceCityInfoData>("cty"); }
        }
    }
}
