/*
 * Reward tier for a place range from Min to Max, with the presents granted from "prs".
 */
using Data;
using SimpleJson;

public class CompetitionWinnerData : BaseData
{
    public CompetitionWinnerData(JSONNode data) : base(data)
    { }

    public int Min
    {
        get { return GetCachedInt("min"); }
    }

    public int Max
    {
        get { return GetCachedInt("max"); }
    }

    public ArrayData<PresentData> Presents
    {
        get { return GetCached<ArrayData<PresentData>>("prs"); }
    }
}
