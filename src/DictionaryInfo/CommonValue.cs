using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// One game constant of the dictionary's "commons": {"_id": CommonConstants, "value"}.
    /// </summary>
    public class CommonValue
    {
        public CommonValue(JSONNode data)
        {
            Id = data["_id"].AsInt;
            Value = data["value"].AsFloat;
        }

        public int Id { get; private set; }

        public float Value { get; private set; }
    }
}
