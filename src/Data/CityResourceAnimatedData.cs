/*
 * Describes resource changes to animate in a city: each entry gives a resource type, an amount and
 * whether it was added. The event class accepts either an "rss" array or a payload that is itself
 * one resource, and keys the results by resource type.
 */
#region

using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;

#endregion

namespace Data
{
    public class CityResourceAnimatedData : BaseData
    {
        #region ctor

        public CityResourceAnimatedData(JSONNode data) : base(data)
        {
        }

        #endregion

        #region Properties

        public ResourceType Id
        {
            get { return (ResourceType)GetCachedInt("rid"); }
        }

        public double Value
        {
            get { return GetCachedDouble("v"); }
        }

        public bool IsAdded
        {
            get { return GetCachedBool("a"); }
        }

        #endregion
    }

    public class CityResourceAnimatedEventData
    {
        #region Properties

        public readonly Dictionary<ResourceType, CityResourceAnimatedData> Resources =
            new Dictionary<ResourceType, CityResourceAnimatedData>();

        #endregion

        #region ctor

        public CityResourceAnimatedEventData(SocketEventData data)
        {
            CityId = data.GetInt("cid");

            JSONArray resources = data.GetArray("rss");
            // Without "rss", the whole event object is read as a single resource entry.
            if (resources == null)
            {
                var resourceData = new CityResourceAnimatedData(data.Data);
                Resources[resourceData.Id] = resourceData;
                return;
            }

            foreach (JSONNode n in resources)
            {
                var resourceData = new CityResourceAnimatedData(n);
                // A repeated resource type overwrites the earlier entry, so the last one wins.
                Resources[resourceData.Id] = resourceData;
            }
        }

        #endregion

        public int CityId { get; private set; }
    }
}
