/*
 * A price paid in items. The base reads type and value, then this class reads value again as an
 * int, together with the item id.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class ItemPrice : PriceBase
    {
        public ItemPrice(JSONNode data)
            : base(data)
        {
            this.ItemId = data["itemId"].AsInt;
            this.Value = data["value"].AsInt;
        }

        public int ItemId { get; protected set; }

        public override string ToString()
        {
            // When the item is missing from the dictionary, null is passed, and string.Format
            // prints it as empty text.
            return string.Format("{0} items of {1}: {2}", this.Value, this.ItemId, CoreBase.Game.Dictionary.Items.ContainsKey(this.ItemId) ? CoreBase.Game.Dictionary.Items[this.ItemId].ToString() : null);
        }
    }
}
