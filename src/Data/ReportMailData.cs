using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A report or system mail: the MailData keys, "aty" the alliance message type, "atm"
    /// whether the attacker is the user, "m" message, "mu" its author, and the body its type
    /// calls for: "btl" battle, "sys" system, "mns" monster, "rnf" reinforcements, "lt" loot,
    /// "rss" resources, "mf"/"asf"/"atf"/"rf"/"sf" a failed monster attack, assault, attack,
    /// reinforcement or spying. A mail is full once its body was loaded (set by the client).
    /// </summary>
    public class ReportMailData : MailData
    {
        public ReportMailData(JSONNode data) : base(data)
        {
        }

        public bool IsFull { get; set; }

        public MessageType AllianceType
        {
            get { return (MessageType)GetCachedInt("aty"); }
        }

        public bool IsAttackerMine
        {
            get { return GetCachedBool("atm"); }
        }

        public string Message
        {
            get { return GetCachedString("m"); }
        }

        public UserData MessageUser
        {
            get { return GetCached<UserData>("mu"); }
        }

        public BattleMailData Battle
        {
            get { return GetCached<BattleMailData>("btl"); }
        }

        public SystemMailData System
        {
            get { return GetCached<SystemMailData>("sys"); }
        }

        public MonsterMailData Monster
        {
            get { return GetCached<MonsterMailData>("mns"); }
        }

        public ReinforceMailData Reinforce
        {
            get { return GetCached<ReinforceMailData>("rnf"); }
        }

        public LootMailData Loot
        {
            get { return GetCached<LootMailData>("lt"); }
        }

        public ResourcesMailData Resources
        {
            get { return GetCached<ResourcesMailData>("rss"); }
        }

        public BattleMailData MonsterFail
        {
            get { return GetCached<BattleMailData>("mf"); }
        }

        public BattleMailData AssaultFail
        {
            get { return GetCached<BattleMailData>("asf"); }
        }

        public BattleMailData AttackFail
        {
            get { return GetCached<BattleMailData>("atf"); }
        }

        public BattleMailData ReinforceFail
        {
            get { return GetCached<BattleMailData>("rf"); }
        }

        public BattleMailData SpyFail
        {
            get { return GetCached<BattleMailData>("sf"); }
        }
    }
}
