/*
 * Wraps a jewel type and its count per class, filling Classes from the "cls" array when built and
 * again after each Update; the event class builds one per entry of a socket event's "jwr" array.
 */
#region

using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Server;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

#endregion

namespace Data
{
    public class JewelData : BaseData
    {
        #region ctor

        public JewelData(JSONNode data) : base(data)
        {
            UpdateData();
        }

        #endregion

        #region Properties

        public int Type
        {
            get { return GetCachedInt("jid"); }
        }

        public readonly Dictionary<MaterialClassType, int> Classes = new Dictionary<MaterialClassType, int>();

        #endregion

        #region Methods

        public override void Update(BaseData data)
        {
            base.Update(data);
            UpdateData();
        }

        /// <summary>
        /// Each entry maps "cid" to a count "c", e.g. [{cid:1,c:3},{cid:2,c:5}] gives {1: 3, 2: 5}.
        /// Classes is not cleared first, so after Update a class missing from the new array keeps
        /// its old count, and a repeated cid keeps the last value.
        /// </summary>
        private void UpdateData()
        {
            JSONArray cs = GetJsonNode("cls").AsArray;
            if (cs == null) return;

            foreach (SimpleJson.JSONNode n in cs)
            {
                Classes[((MaterialClassType)n["cid"].AsInt)] = n["c"].AsInt;
            }
        }

        #endregion
    }

    public class JewelEventData
    {
        #region Properties

        public readonly List<JewelData> List = new List<JewelData>();

        #endregion

        #region ctor

        public JewelEventData(SocketEventData data)
        {
            var jewels = data.GetArray("jwr");
            if (jewels == null) return;

            foreach (SimpleJson.JSONNode n in jewels)
            {
                List.Add(new JewelData(n));
            }
        }

        #endregion
    }
}
