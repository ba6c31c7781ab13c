/*
 * Builds one item from its dictionary JSON entry in a single constructor pass, copying scalar
 * fields such as prices, flags, sort order and icon. Chest contents come from the items array as a
 * map from chest item id to count. The highest material class is derived from the length of the
 * materialQualities array.
 */
namespace DictionaryInfo
{
    using System.Collections.Generic;

    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class Item
    {
        /// <summary>
        /// Maps each chest item id to its count. The constructor fills it, and a repeated id keeps
        /// the count of its last entry.
        /// </summary>
        public Dictionary<int, int> ChestItems = new Dictionary<int, int>();

        public Item(JSONNode data)
        {
            this.Id = data["itemId"].AsInt;
            this.Type = (ItemType)data["itemType"].AsInt;
            this.Name = data["name"].Value;
            this.AccessType = (ItemAccessTypes)data["itemAccessType"].AsInt;
            this.RealMoney = data["money"].AsInt;
            this.EventMoney = data["eventMoney"].AsInt;
            this.Hit = data["hit"].AsBool;
            this.Time = data["time"].AsInt;
            this.Value = data["value"].AsInt;
            this.ItemGroup = (ItemGroup)data["itemGroup"].AsInt;
            this.SortId = data["sortId"].AsInt;
            this.IsUseShop = data["isUseShop"].AsBool;
            this.IsUseEventShop = data["isUseEventShop"].AsBool;
            this.IsUseOnlyBank = data["isUseOnlyBank"].AsBool;
            this.IconURL = (string)data["icon"];
            // The addClanStore key fills this flag, while useClanCatalog fills IsInAllianceCatalog
            // and valorPoints fills ValourPoints.
            this.IsInfinityAllianceMarketItem = data["addClanStore"].AsBool;
            this.IsInAllianceCatalog = data["useClanCatalog"].AsBool;
            this.ValourPoints = data["valorPoints"].AsInt;
            this.LoyaltyPoints = data["loyaltyPoints"].AsInt;
            this.MultyApply = data["multiApply"].AsBool;
            var items = data["items"].AsArray;
            foreach (JSONNode item in items)
            {
                this.ChestItems[item["chestItemId"].AsInt] = item["count"].AsInt;
            }

            var materialQualities = data["materialQualities"].AsArray;
            // The count, not any element, sets the class. An array of three qualities gives
            // (MaterialClassType)3, and an empty array gives 0.
            this.MaxMaterialClassType = (MaterialClassType)materialQualities.Count;
        }

        public int Id { get; private set; }

        public ItemType Type { get; private set; }

        public string Name { get; private set; }

        public ItemAccessTypes AccessType { get; private set; }

        public int RealMoney { get; private set; }

        public int EventMoney { get; private set; }

        public bool Hit { get; private set; }

        public int Time { get; private set; }

        public int Value { get; private set; }

        public ItemGroup ItemGroup { get; private set; }

        public int SortId { get; private set; }

        public bool IsUseShop { get; private set; }

        public bool IsUseEventShop { get; private set; }

        public bool IsUseOnlyBank { get; private set; }

        public string IconURL { get; private set; }

        public bool Recomended { get; set; }

        public bool IsInAllianceCatalog { get; set; }

        public bool IsInfinityAllianceMarketItem { get; set; }

        public int ValourPoints { get; set; }

        public int LoyaltyPoints { get; set; }

        /// <summary>
        /// The constructor sets this field from the length of the materialQualities array.
        /// </summary>
        public MaterialClassType MaxMaterialClassType;

        public bool MultyApply { get; private set; }
    }
}
