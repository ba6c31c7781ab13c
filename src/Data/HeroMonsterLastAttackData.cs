using SimpleJson;

namespace Data
{
    /// <summary>
    /// The lair the hero attacked last, for the attack series. Keys: "kid", "x", "y" where, "mid"
    /// monster, "mti" its timer id, "la" when (server time, seconds), "aq" attacks in the series.
    /// </summary>
    public class HeroMonsterLastAttackData : BaseData
    {
        public HeroMonsterLastAttackData(JSONNode data) : base(data)
        {
        }

        public int KingdomId
        {
            get { return GetCachedInt("kid"); }
        }

        public int X
        {
            get { return GetCachedInt("x"); }
        }

        public int Y
        {
            get { return GetCachedInt("y"); }
        }

        public int MonsterId
        {
            get { return GetCachedInt("mid"); }
        }

        public int TimerId
        {
            get { return GetCachedInt("mti"); }
        }

        public double LastAttack
        {
            get { return GetCachedDouble("la"); }
        }

        public int AttackQuantity
        {
            get { return GetCachedInt("aq"); }
        }
    }
}
