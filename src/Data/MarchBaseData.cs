using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// Shared base of own and foreign marches. Subclasses decide where the user, hero, units and
	/// location come from.
	/// </summary>
	public abstract class MarchBaseData : TimerData
    {
        #region Properties

        /// <summary>
        /// type
        /// </summary>
        public MarchType Type
        {
            // Here "mid" is the march type. In PresentData the same key holds a material id.
            get { return (MarchType)GetCachedInt("mid"); }
        }

        /// <summary>
        /// is assault march
        /// </summary>
        public bool IsAssault
        {
            // Having an association key is not enough: a march whose direction is Во_встречу never
            // counts as an assault.
            get { return _data.ContainsKey("asid") && Direction != MarchDirection.Во_встречу; }
        }

        /// <summary>
        /// association key
        /// </summary>
        public string AssaultId
        {
            get { return GetCachedString("asid"); }
        }

        /// <summary>
        /// превью лагеря
        /// </summary>
        public string LairPreview
        {
            // Read straight from the node on every call, without the cache.
            get { return _data["lp"].Value; }
        }

        /// <summary>
        /// direction
        /// </summary>
        public virtual MarchDirection Direction
        {
            // Default used by marches that carry no direction. MarchData reads it from "did"
            // instead.
            get { return MarchDirection.От; }
        }

        /// <summary>
        /// presents
        /// </summary>
        public ArrayData<PresentData> Presents
        {
            get { return GetCached<ArrayData<PresentData>>("prs"); }
        }

        /// <summary>
        /// player
        /// </summary>
        public abstract UserData User { get; }

        /// <summary>
        /// герой
        /// </summary>
        public abstract HeroData Hero { get; }

        /// <summary>
        /// Номер фантома героя
        /// </summary>
        public abstract int FantomId { get; }
        
		/// <summary>
		/// имеет героя?
		/// </summary>
		public abstract bool HasHero { get; }

        /// <summary>
        /// location
        /// </summary>
        public abstract LocationData Location { get; }

        /// <summary>
        /// Все войска в марше, включая раненных и мертвых
        /// </summary>
        public BattlePartyData Party
        {
            // Null when the node has no "prt". Every override that reads through Party depends on
            // this key.
            get
            {
                return _data.ContainsKey("prt") ? GetCached<BattlePartyData>("prt") : null;
            }
        }

        /// <summary>
        /// units
        /// </summary>
        public abstract List<UnitData> UnitList { get; }

        /// <summary>
        /// число войск
        /// </summary>
        public int UnitCount
        {
            // Sums Total over all units and gives 0 when UnitList is null. For example, units of
            // 100 and 50 give 150.
            get
            {
                int count = 0;
                if (UnitList != null)
                {
                    UnitList.ForEach(u => count += u.Total);
                }

                return count;
            }
        }

        /// <summary>
        /// survived unit count
        /// </summary>
        public int SurvivedUnitCount
        {
            // Same as UnitCount, but sums Survived, so the result never counts units with Survived
            // of 0.
            get
            {
                int count = 0;
                if (UnitList != null)
                {
                    UnitList.ForEach(u => count += u.Survived);
                }

                return count;
            }
        }

        #endregion

        #region Constructor

        protected MarchBaseData(JSONNode data, DateTime receiveTime)
            : base(data, receiveTime)
        {
        }

        #endregion
    }
}
