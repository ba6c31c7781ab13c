/*
 * Competition checkpoint: a point id, the value needed to reach it and the presents it grants.
 */
using Data;
using SimpleJson;

public class CompetitionCheckPoint : BaseData
{
    public CompetitionCheckPoint(JSONNode data):base(data)
    { }

    public int PointId
    {
        get { return GetCachedInt("pid"); }
    }

    public int Value
    {
        get { return GetCachedInt("v"); }
    }

    public ArrayData<PresentData> Presents
    {
        get { return GetCached<ArrayData<PresentData>>("prs"); }
    }
}
