/*
 * Builds the resource item lists shown in the shop and maps resource types to icon names, titles
 * and market image paths. GetResourceItems filters the game dictionary by type and shop use, hides
 * paid items the user does not own, then sorts the result with the caller's comparison;
 * CitySkinsComparison is one such comparison.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class ResourcesHelper
{
    /// <summary>
    /// Keeps only items of the given type that are usable in the shop; a NeedToBuy item appears
    /// only if the user already holds it. List.Sort is not stable, so items that the comparison
    /// calls equal have no fixed order.
    /// </summary>
    public static List<DictionaryInfo.Item> GetResourceItems(ItemType type, Comparison<DictionaryInfo.Item> comparison)
    {
        List<DictionaryInfo.Item> items = new List<DictionaryInfo.Item>();
        foreach (var pair in CoreBase.Game.Dictionary.Items)
        {
            if (pair.Value.Type != type)
            {
                continue;
            }

            if (!pair.Value.IsUseShop)
            {
                continue;
            }

            if (pair.Value.AccessType == ItemAccessTypes.NeedToBuy && !CoreBase.Game.User.Items.ContainsKey(pair.Value.Id))
            {
                continue;
            }

            items.Add(pair.Value);
        }
        items.Sort(comparison);
        return items;
    }

    /// <summary>
    /// Owned items sort before unowned ones, and among owned items the NeedToBuy ones come first.
    /// Two unowned items, or two owned items with the same access kind, compare equal.
    /// </summary>
    public static int CitySkinsComparison(DictionaryInfo.Item it1, DictionaryInfo.Item it2)
    {
        Data.ItemData it1Data;
        CoreBase.Game.User.Items.TryGetValue(it1.Id, out it1Data);
        Data.ItemData it2Data;
        CoreBase.Game.User.Items.TryGetValue(it2.Id, out it2Data);

        if (it1Data == null && it2Data == null) return 0;

        if (it1Data != null && it2Data == null) return -1;

        // Reaching here means it2 is owned and it1 is not, so it2 goes first.
        if (it1Data == null) return 1;

        bool it1Buy = it1.AccessType == ItemAccessTypes.NeedToBuy;
        bool it2Buy = it2.AccessType == ItemAccessTypes.NeedToBuy;
        if (it1Buy != it2Buy) return it1Buy ? -1 : 1;

        return 0;
    }

    /// <summary>
    /// An unlisted resource type yields an empty string here and in the two mappers below.
    /// </summary>
    public static string GetIcon(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Meat:
                return "icon_17_food_production";

            case ResourceType.Silver:
                return "icon_21_silver_production";

            case ResourceType.Metal:
                return "icon_20_metal_production";

            case ResourceType.Stone:
                return "icon_19_stone_production";

            case ResourceType.Wood:
                return "icon_18_wood_production";
        }
        return string.Empty;
    }

    public static string GetTitleText(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Meat:
                return Language.Common.Food;

            case ResourceType.Silver:
                return Language.Common.Silver;

            case ResourceType.Wood:
                return Language.Common.Wood;

            case ResourceType.Stone:
                return Language.Common.Stone;

            case ResourceType.Metal:
                return Language.Common.Metal;
        }
        return string.Empty;
    }

    public static string GetBigImagePath(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Meat:
                return "market/market_food";

            case ResourceType.Wood:
                return "market/market_wood";

            case ResourceType.Metal:
                return "market/market_metal";

            case ResourceType.Stone:
                return "market/market_stone";

            case ResourceType.Silver:
                return "market/market_silver";
        }
        return string.Empty;
    }
}
