/*
 * Builds one CompetitionBonusData for each element of a JSON array, in order.
 */
using System.Collections.Generic;
using Data;
using SimpleJson;

public class CompetitionBonusesData : BaseData
{
    public readonly List<CompetitionBonusData> List = new List<CompetitionBonusData>();

    public CompetitionBonusesData(JSONNode data) : base(data)
    {
        var jsonNodes = data.AsArray;
        // A node that is not an array leaves the list empty.
        if (jsonNodes == null) return;
        for (var i = 0; i < jsonNodes.Count; i++)
        {
            var item = jsonNodes[i];
            var type = new CompetitionBonusData(item);
            List.Add(type);
        }
    }
}
