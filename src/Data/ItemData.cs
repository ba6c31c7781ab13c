/*
 * Inventory item with an id from "iid" and a count from "c", read lazily.
 */
using SimpleJson;

namespace Data
{
    public class ItemData : BaseData
    {
        public ItemData(JSONNode data) : base(data)
        {}

        public int Id
        {
            get { return GetCachedInt("iid"); }
        }

        public int Count
        {
            get { return GetCachedInt("c"); }
        }
    }
}
