/*
 * Turns a JSON array of resource entries into a dictionary from ResourceType to amount. Each
 * entry's "rid" is the key and its "v" is the value.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	public class ResourcesData : BaseData
	{
		#region Properties

	    /// <summary>
	    /// resources
	    /// </summary>
	    public readonly Dictionary<ResourceType, int> Resources = new Dictionary<ResourceType, int>();

	    #endregion

		#region Constructor

	    public ResourcesData(JSONNode data)
            : base(data)
		{
		    {
		        JSONArray resources = data.AsArray;
		        if (resources == null)
		        {
		            return;
		        }

		        foreach (JSONNode node in resources)
		        {
		            // The indexer overwrites, so a repeated resource id keeps the last amount
		            // instead of throwing. A null array leaves the dictionary empty.
		            Resources[(ResourceType)node["rid"].AsInt] = node["v"].AsInt;
		        }
		    }
		}

	    #endregion
	}
}
