using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Units of one kind: in a city, in a march or party, in a report, or in the training queue
    /// (then timed). Keys: "uid" the unit, "c" count, "tot" total, "lst" lost, "srv" survived,
    /// "tkk" the queue key (as the speed-up request sends it), "t"/"s" the training timer.
    /// CityId is set by the event that carries the units.
    /// </summary>
    public class UnitData : TimerData
    {
        public UnitData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        public override string TimerKey
        {
            get { return QueueKey; }
        }

        public UnitId Id
        {
            get { return (UnitId)GetCachedInt("uid"); }
        }

        /// <summary>
        /// The unit's dictionary entry, null before the dictionary is loaded or for an unknown id.
        /// </summary>
        public DictionaryInfo.Unit Unit
        {
            get
            {
                DictionaryInfo.Unit unit = null;
                if (CoreBase.Game.Dictionary != null)
                {
                    CoreBase.Game.Dictionary.Units.TryGetValue(Id, out unit);
                }
                return unit;
            }
        }

        public int Count
        {
            get { return GetCachedInt("c"); }
        }

        public int Total
        {
            get { return GetCachedInt("tot"); }
        }

        public int Lost
        {
            get { return GetCachedInt("lst"); }
        }

        public int Survived
        {
            get { return GetCachedInt("srv"); }
        }

        public string QueueKey
        {
            get { return GetCachedString("tkk"); }
        }
    }
}
