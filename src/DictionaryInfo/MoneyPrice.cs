/*
 * A money price that holds only the base type and value. ToString prints the word Money followed
 * by the value.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public sealed class MoneyPrice : PriceBase
    {
        public MoneyPrice(JSONNode data)
            : base(data)
        {
        }

        public override string ToString()
        {
            return string.Format("Money {0}", this.Value);
        }
    }
}
