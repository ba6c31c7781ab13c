using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A member of an alliance. Keys: "usr" the user, "rid" the role (as the change-role request
    /// sends it).
    /// </summary>
    public class AllianceMemberData : BaseData
    {
        public AllianceMemberData(JSONNode data) : base(data)
        {
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public AllianceMemberRoleType Role
        {
            get { return (AllianceMemberRoleType)GetCachedInt("rid"); }
        }
    }
}
