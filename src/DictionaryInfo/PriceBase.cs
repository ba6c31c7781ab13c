/*
 * Base for all prices. It reads the price type and a long value, and subclasses may overwrite
 * Value after this constructor runs.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public abstract class PriceBase
    {
        protected PriceBase(JSONNode data)
        {
            this.Type = (PriceType)data["type"].AsInt;
            this.Value = data["value"].AsLong;
        }

        public PriceType Type { get; protected set; }

        public long Value { get; set; }
    }
}
