/*
 * A price of one unit of a resource. The value the base reads is overwritten with 1, and the
 * resource comes from resourceId.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class JewelSimplePrice : PriceBase
    {
        public ResourceType ResourceType;

        public JewelSimplePrice(JSONNode data)
            : base(data)
        {
            this.Value = 1;
            this.ResourceType = (ResourceType)data["resourceId"].AsInt;
        }

        public float Time { get; private set; }
    }
}
