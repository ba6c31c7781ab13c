/*
 * Holds one pair of competing kingdoms with their points, plus the scoring rules parsed from
 * "sts". The rules are sorted by rule type. Each side falls back to the other side's key when its
 * own key is absent.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class CompetitionKingdomsPair : BaseData
{
    public struct RuleData
    {
        public CompetitionRuleType Type;
        public double Value;
    }

    public readonly List<RuleData> Rules = new List<RuleData>();

    public CompetitionKingdomsPair(JSONNode data) : base(data)
    {
        var node = data["sts"].AsArray;
        if (node != null)
        {
            foreach (var scoreObject in node)
            {
                Rules.Add(new RuleData
                    {
                        Type = (CompetitionRuleType) scoreObject["rid"].AsInt,
                        Value = scoreObject["v"].AsDouble
                    });
            }
            // The sort orders rules by CompetitionRuleType, so consumers see them in enum order
            // whatever order the server sent.
            Rules.Sort( (x, y) => x.Type.CompareTo(y.Type));
        }
    }

    public int KingdomId1
    {
        // If "kid1" is missing, this returns the "kid2" value. For example, when only kid2=7 is
        // present, both KingdomId1 and KingdomId2 return 7.
        get { return _data.ContainsKey("kid1") ? GetCachedInt("kid1") : GetCachedInt("kid2"); }
    }

    public double KingdomPoints1
    {
        get { return _data.ContainsKey("k1p") ? GetCachedDouble("k1p") : GetCachedDouble("k2p"); }
    }

    public int KingdomId2
    {
        get { return _data.ContainsKey("kid2") ? GetCachedInt("kid2") : GetCachedInt("kid1"); }
    }

    public double KingdomPoints2
    {
        get { return _data.ContainsKey("k2p") ? GetCachedDouble("k2p") : GetCachedDouble("k1p"); }
    }
}
