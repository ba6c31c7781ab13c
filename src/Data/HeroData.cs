using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A city's hero (the "her" node). Keys: "nm" name, "lvl" level, "xp", "rxp" xp got in the
    /// reported battle, "st" state, "skn" skin, "skl" skills [{"k": skill id, "v": level}], "arm"
    /// armour worn, "set" sets (HeroSetData), "spt" set points, "fp"/"fpm" free points and free
    /// monster points, "sp"/"spm" spell power and its maximum, "sps" seconds to restore one point
    /// of spell power, "fid" phantom id, "fst" phantom state, "fet" when the phantom expires
    /// (server time, seconds), "hla" the last monster attack. Times count from the receive time.
    /// </summary>
    public class HeroData : BaseData
    {
        private Dictionary<int, int> _skills;
        private Dictionary<int, HeroSetData> _sets;

        public HeroData(JSONNode data) : base(data)
        {
            ReceiveTime = DateTime.Now;
        }

        public DateTime ReceiveTime { get; private set; }

        public string Name
        {
            get { return GetCachedString("nm"); }
        }

        public int Level
        {
            get { return GetCachedInt("lvl"); }
        }

        public float Xp
        {
            get { return GetCachedFloat("xp"); }
        }

        public float ReceiveXp
        {
            get { return GetCachedFloat("rxp"); }
        }

        public HeroStateType State
        {
            get { return (HeroStateType)GetCachedInt("st"); }
        }

        public int SkinId
        {
            get { return GetCachedInt("skn"); }
        }

        public Dictionary<int, int> Skills
        {
            get { return _skills ?? (_skills = ReadSkills(_data, "skl")); }
        }

        public ArrayData<ArmorData> Armors
        {
            get { return GetCached<ArrayData<ArmorData>>("arm"); }
        }

        public Dictionary<int, HeroSetData> Sets
        {
            get
            {
                if (_sets == null)
                {
                    _sets = new Dictionary<int, HeroSetData>();
                    JSONArray sets = Contains("set") ? GetJsonNode("set").AsArray : null;
                    if (sets != null)
                    {
                        for (int i = 0; i < sets.Count; i++)
                        {
                            var set = new HeroSetData(sets[i]);
                            _sets[set.SetId] = set;
                        }
                    }
                }
                return _sets;
            }
        }

        public float SetsPoints
        {
            get { return GetCachedFloat("spt"); }
        }

        public int FreePoints
        {
            get { return GetCachedInt("fp"); }
        }

        public int FreePointsMonster
        {
            get { return GetCachedInt("fpm"); }
        }

        /// <summary>
        /// The spell power now: the value sent, plus what was restored since it was received, up
        /// to the maximum.
        /// </summary>
        public float SpellPowerFloat
        {
            get
            {
                float power = GetCachedFloat("sp");
                float perPoint = GetCachedFloat("sps");
                if (perPoint > 0)
                {
                    power += (float)(DateTime.Now - ReceiveTime).TotalSeconds / perPoint;
                }
                return Math.Min(power, SpellPowerMax);
            }
        }

        public int SpellPower
        {
            get { return (int)SpellPowerFloat; }
        }

        public int SpellPowerMax
        {
            get { return GetCachedInt("spm"); }
        }

        /// <summary>
        /// Seconds until the spell power is full again.
        /// </summary>
        public float SpellPowerRestoreTime
        {
            get { return GetRestoreTimeFromCurrEnergy(SpellPowerMax - SpellPowerFloat); }
        }

        /// <summary>
        /// Seconds to restore the given amount of spell power.
        /// </summary>
        public float GetRestoreTimeFromCurrEnergy(float energy)
        {
            return energy > 0 ? energy * GetCachedFloat("sps") : 0;
        }

        public int FantomId
        {
            get { return GetCachedInt("fid"); }
        }

        public HeroStateType FantomState
        {
            get { return (HeroStateType)GetCachedInt("fst"); }
        }

        public double FantomExpiredTime
        {
            get { return GetCachedDouble("fet"); }
        }

        /// <summary>
        /// Seconds the phantom has left.
        /// </summary>
        public float FantomTime
        {
            get { return (float)Math.Max(0, FantomExpiredTime - CoreBase.Game.ServerTime); }
        }

        public HeroMonsterLastAttackData HeroMonsterLastAttack
        {
            get { return GetCached<HeroMonsterLastAttackData>("hla"); }
        }

        public bool HeroBusy()
        {
            return State != HeroStateType.Home;
        }

        public bool FantomActivated()
        {
            return FantomId > 0 && FantomState != HeroStateType.None && FantomTime > 0;
        }

        public bool FantomBusy()
        {
            return FantomState != HeroStateType.Home;
        }

        public bool FantomAvailable()
        {
            return FantomActivated() && !FantomBusy();
        }

        /// <summary>
        /// Raised by Update when the state ("st") changes, with the new state.
        /// </summary>
        public event ParameterHandler<HeroStateType> HeroStateChangeEvent;

        public override void Update(BaseData data)
        {
            HeroStateType oldState = State;
            base.Update(data);
            ReceiveTime = DateTime.Now;
            _skills = null;
            _sets = null;
            if (State != oldState && HeroStateChangeEvent != null)
            {
                HeroStateChangeEvent(State);
            }
        }

        /// <summary>
        /// Skill levels by skill id from an array of {"k": id, "v": level}.
        /// </summary>
        internal static Dictionary<int, int> ReadSkills(JSONNode data, string key)
        {
            var skills = new Dictionary<int, int>();
            JSONArray array = data.ContainsKey(key) ? data[key].AsArray : null;
            if (array == null)
            {
                return skills;
            }
            for (int i = 0; i < array.Count; i++)
            {
                skills[array[i]["k"].AsInt] = array[i]["v"].AsInt;
            }
            return skills;
        }
    }
}
