/*
 * Holds crafted armor and craft timers. ArmorData wraps one armor piece and keeps a Jewels list
 * built from its "jwr" array, rebuilt after every Update; ArmorJewelData describes one jewel on
 * it. CraftData is a timed craft job keyed by "ckk", and CraftEventData builds those jobs from a
 * socket event's "cft" array.
 */
#region

using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Server;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

#endregion

namespace Data
{
    public class ArmorData : BaseData
    {
        /// <summary>
        /// Mirrors the "jwr" array as it was at construction or at the last Update.
        /// </summary>
        public List<ArmorJewelData> Jewels = new List<ArmorJewelData>(); 

        #region ctor

        public ArmorData(JSONNode data) : base(data)
        {
            foreach (JSONNode node in data["jwr"].AsArray)
            {
                Jewels.Add(new ArmorJewelData(node));
            }
        }

        #endregion

        #region Properties

        public int Key
        {
            get { return GetCachedInt("akk"); }
        }

        public int Id
        {
            get { return GetCachedInt("aid"); }
        }
        
        public string UniqueId
        {
            get { return GetCachedString("uid"); }
        }

        public string StringKey
        {
            get { return GetCachedString("skk"); }
        }

        public string StringKeyJewelries
        {
            get { return GetCachedString("skj"); }
        }

        public int SlotId
        {
            get { return GetCachedInt("sid"); }
        }

        public MaterialClassType ClassType
        {
            get { return (MaterialClassType)GetCachedInt("qid"); }   
        }

        #endregion

        /// <summary>
        /// The base merge runs first so the list is rebuilt from the merged "jwr"; clearing it
        /// first keeps old jewels from piling up with the new ones.
        /// </summary>
        public override void Update(BaseData data)
        {
            base.Update(data);
            Jewels.Clear();
            foreach (JSONNode node in _data["jwr"].AsArray)
            {
                Jewels.Add(new ArmorJewelData(node));
            }
        }

        /// <summary>
        /// Builds a new list from the current JSON on each call, apart from Jewels, so callers can
        /// change it without touching the armor's own list.
        /// </summary>
        public List<ArmorJewelData> GetJewels()
        {
            List<ArmorJewelData> jewel = new List<ArmorJewelData>();
            foreach (JSONNode node in _data["jwr"].AsArray)
            {
                jewel.Add(new ArmorJewelData(node));
            }
            return jewel;
        }
    }

    public class ArmorJewelData : BaseData
    {
        #region ctor

        public ArmorJewelData(JSONNode data) : base(data)
        {
        }

        #endregion
        
        #region Properties

        public int JewelryType
        {
            get { return GetCachedInt("jid"); }
        }
        
        public MaterialClassType ClassType
        {
            get { return (MaterialClassType)GetCachedInt("qid"); }   
        }

        public int SlotId
        {
            get { return GetCachedInt("sid"); }
        }

        #endregion
    }

    public class CraftData : TimerData
    {
        #region ctor

        public CraftData(JSONNode data, System.DateTime receiveTime) : base(data, receiveTime)
        {
        }

        #endregion

        #region Properties

        public string Key
        {
            get { return GetCachedString("ckk"); }
        }

        public int Id
        {
            // Reads "aid", the same field ArmorData uses for its Id.
            get { return GetCachedInt("aid"); }
        }

        /// <summary>
        /// The craft queue key also serves as the timer key.
        /// </summary>
        public override string TimerKey
        {
            get { return Key; }
        }

        #endregion
    }

    public class CraftEventData
    {
        #region Properties

        public readonly List<CraftData> List = new List<CraftData>();

        #endregion

        #region ctor

        public CraftEventData(SocketEventData data)
        {
            JSONArray crafts = data.GetArray("cft");
            // A missing "cft" array leaves the list empty.
            if (crafts == null) return;

            foreach (SimpleJson.JSONNode n in crafts)
            {
                List.Add(new CraftData(n, data.ReceiveTime));
            }
        }

        #endregion
    }
}
