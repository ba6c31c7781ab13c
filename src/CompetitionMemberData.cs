/*
 * Base competition entry with points from "p" and place from "pl", extended by user, alliance and
 * monster entries.
 */
using Data;
using SimpleJson;

public class CompetitionMemberData : BaseData
{
    public CompetitionMemberData(JSONNode data) : base(data)
    { }

    public double Points
    {
        get { return GetCachedDouble("p"); }
    }

    public int Place
    {
        get { return GetCachedInt("pl"); }
    }
}
