/*
 * Banner attached to an offer: its image URL plus a Titles map built once in the constructor from
 * "ttl" entries, using each entry's integer "l" as key and integer "t" as value.
 */
#region

using System.Collections.Generic;
using Data;
using SimpleJson;

#endregion

public class ProposalBannerData : BaseData
{
    public readonly Dictionary<int, int> Titles = new Dictionary<int, int>();

    #region ctor

    public ProposalBannerData(JSONNode data) : base(data)
    {
        JSONArray titles = GetJsonNode("ttl").AsArray;
        if (titles != null)
        {
            foreach (JSONNode node in titles)
            {
                Titles[node["l"].AsInt] = node["t"].AsInt;
            }
        }
    }

    #endregion

    #region Properties

    public string ImgUrl
    {
        get { return GetCachedString("i"); }
    }

    #endregion
}
