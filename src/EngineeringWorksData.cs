/*
 * Seconds until engineering works start, read once from the nested "swu"."sec" value.
 */
using Data;
using SimpleJson;

public class EngineeringWorksData : BaseData
{
    public EngineeringWorksData(JSONNode data) : base(data)
    {
        SecondsToStart = GetJsonNode("swu")["sec"].AsInt;
    }

    public int SecondsToStart
    { get; private set; }
}
