using SimpleJson;

namespace Data
{
    /// <summary>
    /// One side's army in a battle or a march: "usr" its user, "her" hero, "unt" units, "bns"
    /// bonuses, "wd" the wall's defence bonus, "rp" the power it got (or lost), "prs" its trophies.
    /// </summary>
    public class BattlePartyData : BaseData
    {
        public BattlePartyData(JSONNode data) : base(data)
        {
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public HeroData Hero
        {
            get { return GetCached<HeroData>("her"); }
        }

        public ArrayData<UnitData> Units
        {
            get { return GetCached<ArrayData<UnitData>>("unt"); }
        }

        public ArrayData<BonusData> Bonuses
        {
            get { return GetCached<ArrayData<BonusData>>("bns"); }
        }

        public float WallDefence
        {
            get { return GetCachedFloat("wd"); }
        }

        public int ReceivePower
        {
            get { return GetCachedInt("rp"); }
        }

        public ArrayData<PresentData> Presents
        {
            get { return GetCached<ArrayData<PresentData>>("prs"); }
        }
    }
}
