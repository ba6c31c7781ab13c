/*
 * Computes the resources needed to recover a number of units. It takes the unit's virtual lazaret
 * costs and scales each resource price by the count.
 */
namespace DictionaryInfo
{
    using System.Collections.Generic;

    using Braredex.Vikings.Server.API.Dictionary;

    public class RecoveryUnitObtainsData
    {
        public RecoveryUnitObtainsData(Unit recoverUnit, int count)
        {
            this.Count = count;
            // With no virtual prices, Resources stays null rather than becoming an empty map.
            if (recoverUnit.LazaretCosts.Virtual.Prices.Count == 0)
            {
                return;
            }

            this.Resources = GetResources(recoverUnit.LazaretCosts.Virtual.Prices, count);
        }

        public Dictionary<ResourceType, long> Resources { get; private set; }

        public int Count { get; private set; }

        public static Dictionary<ResourceType, long> GetResources(List<PriceBase> prices, int count)
        {
            var resources = new Dictionary<ResourceType, long>();
            foreach (PriceBase price in prices)
            {
                // Only resource prices that are ResourcePrice instances contribute, and every
                // other price is skipped.
                if (price.Type != PriceType.Resource)
                {
                    continue;
                }

                var current = price as ResourcePrice;
                if (current == null)
                {
                    continue;
                }

                if (resources.ContainsKey(current.ResourceType))
                {
                    // A repeated resource type is logged and then overwritten, so the last price
                    // wins.
                    CoreBase.LogError("Same resource already exist: {0}", current.ResourceType);
                }

                // For example, a wood price of 150 with a count of 4 stores 600.
                resources[current.ResourceType] = current.Value * count;
            }

            return resources;
        }
    }
}
