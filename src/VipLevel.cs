/*
 * Reads a VIP level from JSON: its id, its point value and a table of boosts keyed by BoostType.
 * Each boost entry is parsed by VipLevelBoostData, and its BoostType becomes the key.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System.Collections.Generic;

public class VipLevel
{
    public VipLevel(JSONNode data)
    {
        Id = data["id"].AsInt;
        Points = data["points"].AsInt;
        Boosts = new Dictionary<BoostType, VipLevelBoostData>();

        JSONArray boosts= data["boosts"].AsArray;
        foreach (JSONNode boost in boosts)
        {
            VipLevelBoostData boostData = new VipLevelBoostData(boost);
            // Dictionary.Add throws ArgumentException if two boosts share a boostType.
            Boosts.Add(boostData.BoostType, boostData);
        }
    }

    public int Id { get; private set; }
    public int Points { get; private set; }

    /// <summary>
    /// Unlike the other properties, Boosts has a public setter, so callers can replace the whole
    /// table after construction.
    /// </summary>
    public Dictionary<BoostType, VipLevelBoostData> Boosts { get; set; }
}

public class VipLevelBoostData
{
    public VipLevelBoostData(JSONNode boost)
    {
        Name = (string)boost["name"];
        BoostType = (BoostType)boost["boostType"].AsInt;
        BoostValue = boost["boostValue"].AsFloat;
        SortId = boost["sortId"].AsInt;
    }

    public string Name { get; private set; }
    public BoostType BoostType { get; private set; }
    public float BoostValue { get; private set; }
    public int SortId { get; private set; }
}
