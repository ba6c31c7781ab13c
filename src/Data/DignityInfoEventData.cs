/*
 * Parses a JSON array into DignityInfoData entries that all share one receive time.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class DignityInfoEventData : BaseData
    {
        public readonly List<DignityInfoData> List = new List<DignityInfoData>();

        public DignityInfoEventData(JSONNode data, DateTime recieveTime) : base(data)
        {
            var array = data.AsArray;
            // A non-array node leaves the list empty.
            if (array == null) return;
            foreach (var dginityData in array)
            {
                List.Add(new DignityInfoData(dginityData, recieveTime));
            }
        }

    }
}
