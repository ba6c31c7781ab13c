using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

/// <summary>
/// An alliance's statistics, from the "sts" array of {"k": AllianceStatisticsType, "v": value}.
/// </summary>
public class AllianceStatisticsData
{
    public readonly Dictionary<AllianceStatisticsType, double> Statistics = new Dictionary<AllianceStatisticsType, double>();

    public AllianceStatisticsData(JSONNode data)
    {
        JSONArray array = data["sts"].AsArray;
        if (array == null)
        {
            return;
        }
        for (int i = 0; i < array.Count; i++)
        {
            Statistics[(AllianceStatisticsType)array[i]["k"].AsInt] = array[i]["v"].AsDouble;
        }
    }
}
