/*
 * Timed jewel craft job: its key "jkk" is also its timer key, with a type id from "tid" and a
 * quality class from "qid". The event class builds one job per entry of a socket event's "jct"
 * array, passing the event's receive time, and leaves the list empty when that array is missing.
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
    public class JewelCraftData : TimerData
    {
        #region ctor

        public JewelCraftData(JSONNode data, System.DateTime receiveTime) : base(data, receiveTime)
        {
        }

        #endregion

        #region Properties

        public string Key
        {
            get { return GetCachedString("jkk"); }
        }

        public int Id
        {
            get { return GetCachedInt("tid"); }
        }
        
        /// <summary>
        /// A missing "qid" reads as 0 cast to MaterialClassType.
        /// </summary>
        public MaterialClassType ClassType
        {
            get { return (MaterialClassType)GetCachedInt("qid"); }   
        }

        public override string TimerKey
        {
            get { return Key; }
        }

        #endregion
    }

    public class JewelCraftEventData
    {
        #region Properties

        public readonly List<JewelCraftData> List = new List<JewelCraftData>();

        #endregion

        #region ctor

        public JewelCraftEventData(SocketEventData data)
        {
            JSONArray crafts = data.GetArray("jct");
            if (crafts == null) return;

            foreach (SimpleJson.JSONNode n in crafts)
            {
                List.Add(new JewelCraftData(n, data.ReceiveTime));
            }
        }

        #endregion
    }
}
