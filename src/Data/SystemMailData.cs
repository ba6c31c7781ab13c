using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The body of a system mail: "stp" subtype, "ttl" title, "m" message (JSON text), "mt"
    /// message text, "usr" user, "aln" alliance, "ws" wonder state, "dgn" dignity, "dal" the
    /// leader who gave it, "x"/"y"/"kid" a place, "ss" social service, "sb"/"vb" silver and
    /// valour bonus, "rkk" the alliance request it answers, "cmp" a competition's result.
    /// </summary>
    public class SystemMailData : BaseData
    {
        public SystemMailData(JSONNode data) : base(data)
        {
        }

        public SystemMailType SubType
        {
            get { return (SystemMailType)GetCachedInt("stp"); }
        }

        public string Title
        {
            get { return GetCachedString("ttl"); }
        }

        public string Message
        {
            get { return GetCachedString("m"); }
        }

        public string MessageText
        {
            get { return GetCachedString("mt"); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public AllianceData Alliance
        {
            get { return GetCached<AllianceData>("aln"); }
        }

        public WonderLocationState WonderState
        {
            get { return (WonderLocationState)GetCachedInt("ws"); }
        }

        public DignityId DignityId
        {
            get { return (DignityId)GetCachedInt("dgn"); }
        }

        public UserData DignityApplyLeader
        {
            get { return GetCached<UserData>("dal"); }
        }

        public int PositionX
        {
            get { return GetCachedInt("x"); }
        }

        public int PositionY
        {
            get { return GetCachedInt("y"); }
        }

        public int KingdomId
        {
            get { return GetCachedInt("kid"); }
        }

        public BindingService SocialService
        {
            get { return (BindingService)GetCachedInt("ss"); }
        }

        public int SilverBonus
        {
            get { return GetCachedInt("sb"); }
        }

        public int ValorBonus
        {
            get { return GetCachedInt("vb"); }
        }

        public string RequestKey
        {
            get { return GetCachedString("rkk"); }
        }

        public CompetitionMailData CompetitionMessage
        {
            get { return GetCached<CompetitionMailData>("cmp"); }
        }
    }
}
