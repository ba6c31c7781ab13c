/*
 * Exposes one battle report's JSON as typed values. Single values come through the base class's
 * cached getters, while the two party lists are built on first read and held in fields. Update
 * hands the new data to the base and drops both lists, so the next read rebuilds them from the new
 * JSON.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The battle of a report: "tid" battle type, "res" result, "atk" attacker, "def" defender,
    /// "ats" the other attackers, "rnf" the defender's reinforcements, "rss" resources taken.
    /// </summary>
    public class BattleMailData : BaseData
    {
        /// <summary>
        /// Null means the list has not been built yet. The getters set these fields and Update
        /// clears them.
        /// </summary>
        private List<BattlePartyData> _attackers;
        private List<BattlePartyData> _reinforces;

        public BattleMailData(JSONNode data) : base(data)
        {
        }

        public BattleMailType Type
        {
            get { return (BattleMailType)GetCachedInt("tid"); }
        }

        public BattleResultType ResultType
        {
            get { return (BattleResultType)GetCachedInt("res"); }
        }

        public BattlePartyData Attacker
        {
            get { return GetCached<BattlePartyData>("atk"); }
        }

        public BattlePartyData Defender
        {
            get { return GetCached<BattlePartyData>("def"); }
        }

        public List<BattlePartyData> Attackers
        {
            // Built once, then returned as the same list until Update.
            get { return _attackers ?? (_attackers = ReadParties("ats")); }
        }

        public List<BattlePartyData> Reinforces
        {
            get { return _reinforces ?? (_reinforces = ReadParties("rnf")); }
        }

        public BattleResourceData Resources
        {
            get { return GetCached<BattleResourceData>("rss"); }
        }

        public override void Update(BaseData data)
        {
            // The base is updated first, so a rebuild reads the new JSON.
            base.Update(data);
            _attackers = null;
            _reinforces = null;
        }

        private List<BattlePartyData> ReadParties(string key)
        {
            var parties = new List<BattlePartyData>();
            // A missing key, or a value that is not an array, gives an empty list, never null. For
            // example, two entries under "ats" give two parties in the file's order.
            JSONArray array = Contains(key) ? GetJsonNode(key).AsArray : null;
            for (int i = 0; array != null && i < array.Count; i++)
            {
                parties.Add(new BattlePartyData(array[i]));
            }
            return parties;
        }
    }
}
