using SimpleJson;

namespace Data
{
    /// <summary>
    /// An attack on a monster: "atk" the attacker, "dmg" damage done, "mh" the monster's health
    /// before it, "mns" the monster, "bp" the user whose land it stood on, "hsp" the hero's energy
    /// before the attack, "usp" the energy its hits spent, "msp" its most energy, "th" the hits, "ch"
    /// the critical ones among them, "prs" the trophies.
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

        public float HeroSpellPower
        {
            get { return GetCachedFloat("hsp"); }
        }

        public float HitsSpellPower
        {
            get { return GetCachedFloat("usp"); }
        }

        public float MaxHeroSpellPower
        {
            get { return GetCachedFloat("msp"); }
        }

        public int TotalHits
        {
            get { return GetCachedInt("th"); }
        }

        public int CriticalHits
        {
            get { return GetCachedInt("ch"); }
        }

        public ArrayData<PresentData> Presents
        {
            get { return GetCached<ArrayData<PresentData>>("prs"); }
        }
    }
}
