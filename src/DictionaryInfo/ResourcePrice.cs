/*
 * Price entry that records which resource it costs, read from JSON after PriceBase has parsed the
 * common fields. Depending on the Type set by the base class, exactly one of ResourceType or
 * AllianceResourceType is filled, and ToString reports whichever applies.
 */
namespace DictionaryInfo
{
    public class ResourcePrice : PriceBase
    {
        public ResourcePrice(SimpleJson.JSONNode data)
            : base(data)
        {
            if (Type != Braredex.Vikings.Server.API.Dictionary.PriceType.AllianceResource)
            {
                // A "resourceType" of 0 falls back to "resourceId". For example, resourceType 0
                // with resourceId 3 gives 3, and resourceType 5 gives 5.
                ResourceType = (Braredex.Vikings.Server.API.Dictionary.ResourceType)(data["resourceType"].AsInt == 0 ? data["resourceId"].AsInt : data["resourceType"].AsInt);
            }
            else
            {
                AllianceResourceType = (Braredex.Vikings.Server.API.Dictionary.AllianceResourceType)(data["resourceType"].AsInt == 0 ? data["resourceId"].AsInt : data["resourceType"].AsInt);
            }
        }

        public Braredex.Vikings.Server.API.Dictionary.ResourceType ResourceType { get; private set; }

        public Braredex.Vikings.Server.API.Dictionary.AllianceResourceType AllianceResourceType { get; private set; }

        bool IsAllianceResource
        {
            // ToString takes the alliance branch whenever this field differs from
            // AllianceResourceType.None, so a non-alliance price depends on that field keeping a
            // value equal to None.
            get { return AllianceResourceType != Braredex.Vikings.Server.API.Dictionary.AllianceResourceType.None; }
        }

        public override string ToString()
        {
            return string.Format("{0} resourse of {1}", Value, IsAllianceResource ? AllianceResourceType.ToString() : ResourceType.ToString());
        }
    }
}
