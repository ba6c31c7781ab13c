using SimpleJson;

namespace Data
{
    /// <summary>
    /// An attack on a monster: "atk" the attacker, "dmg" damage done, "mh" the monster's health
    /// before it, "mns" the monster, "bp" the user whose land it stood on.
    /// </summary>
    public class MonsterMailData : BaseData
    {
        public MonsterMailData(JSONNode data) : base(data)
        {
        }

        public BattlePartyData Attacker
        {
            get { return GetCached<BattlePartyData>("atk"); }
        }

        public double Damage
        {
            get { return GetCachedDouble("dmg"); }
        }

        public double MonsterHealth
        {
            get { return GetCachedDouble("mh"); }
        }

        public CompetitionMonsterData DictionaryInfo
        {
            get { return GetCached<CompetitionMonsterData>("mns"); }
        }

        public UserData BattlePlace
        {
            get { return GetCached<UserData>("bp"); }
        }
    }
}
