/*
 * Shows shop items that can cover the resources a pending purchase is missing, and returns to the
 * previous panel once the city can afford it. The purchase comes from Data in one of two forms:
 * "obtainsList", which maps unit ids to recovery data with per-resource costs and a count, or a
 * single "obtains" with a "count" and an optional "costBonus". CreateControls builds the layout,
 * subscribes to city changes and calls UpdateData and then FillList. UpdateData is called again on
 * each change to this city, and hands the counts back under "selectedUnits" and closes the panel
 * when nothing is short. Using an item sends a server command, and the suitable-item highlight is
 * recomputed after the server signals End.
 */
using UnityEngine;
using System.Collections.Generic;

using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

public abstract class ResourcesShopPanel : CaptionPanel
{

    /// <summary>
    /// One ResourceItem per offered item; FillList rebuilds it and UpdateSuitable reads its
    /// children back.
    /// </summary>
    Scroll _scroll;

    /// <summary>
    /// Called in CreateControls before the background is added.
    /// </summary>
    protected abstract void TopSpacing();

    /// <summary>
    /// Called right after the background is added, so anything it adds comes before the
    /// required-resources block.
    /// </summary>
    protected abstract void BackgroundTopSpacing(DynamicControl control);


    protected ResourcesShopPanel()
    {
    }

    /// <summary>
    /// UpdateData runs before FillList, so a panel opened when resources already suffice hands its
    /// counts back and closes; FillList is still called afterwards.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        // Clean removes this handler again; both must stay paired.
        CoreBase.Game.CityManager.CityChanged += CityChangedHandler;

        Caption = Language.ItemsOfResourseReplenishment_Dialog.Win_Name;

        TopSpacing();
        BackgroundControl bg = AddChild<BackgroundControl>(new BackgroundControl());

        BackgroundTopSpacing(bg);

        bg.AddChild<RequiredResourcesBlock>(new RequiredResourcesBlock());

        _scroll = bg.AddChild<Scroll>();

        AddAfterScrollSpacing(bg);

        UpdateData();

        FillList();
    }



    /// <summary>
    /// Both branches can run when Data holds both kinds of key. With an "obtainsList", the per-unit
    /// counts go to the BuildingPanel's data without a resource check. With "obtains", the count
    /// goes to PreviousData only when no resource price is reported as a problem.
    /// </summary>
    public override bool Back()
    {
        if (Data.Contain("obtainsList"))
        {
            var obtainsList = Data.Get<Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>>("obtainsList");

            // An empty list has nothing to pass back.
            if (obtainsList.Count == 0)
                return base.Back();

            if (PanelManager.Instance.PreviousData != null)
            {
                // Flattens to unit id and count, e.g. entries with counts 5 and 3 become {a: 5, b:
                // 3}.
                Dictionary<UnitId, int> SendObtainsList = new Dictionary<UnitId, int>();
                foreach (var obtains in obtainsList)                
                    SendObtainsList.Add(obtains.Key, obtains.Value.Count);
                
                PanelManager.Instance.GetPanel<BuildingPanel>().Data.Set("selectedUnits", SendObtainsList);
            }
        }
        if (Data.Contain("obtains") && Data.Contain("count"))
        {
            // The bonus defaults to 1 when not supplied; the same default is used everywhere the
            // upgrade problems are computed.
            float costBonus = Data.Contain("costBonus") ? Data.Get<float>("costBonus") : 1;

            Condition problems = DataHelper.GetUpgradeProblems(Data.CityId, Data.Get<DictionaryInfo.Obtains>("obtains"),
                                                               Data.Get<int>("count"), costBonus, false);

            // Only resource-type prices block the hand-back; other price types in the condition do
            // not.
            if (!ContainsResourceProblems(problems))
            {
                if (PanelManager.Instance.PreviousData != null)
                {
                    int SendObtainsList = Data.Get<int>("count");
                    PanelManager.Instance.PreviousData.Set("selectedUnits", SendObtainsList);
                }
            }
        }
        return base.Back();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CityManager.CityChanged -= CityChangedHandler;
    }


    /// <summary>
    /// Changes to other cities are ignored.
    /// </summary>
    private void CityChangedHandler(int cityId)
    {
        if (Data.CityId != cityId)
            return;

        UpdateData();
    }

    /// <summary>
    /// Does nothing while something is still short, so the panel stays open for the player to buy
    /// or use items.
    /// </summary>
    void UpdateData()
    {
        if (Data.Contain("obtainsList"))
        {
            var obtainsList = Data.Get<Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>>("obtainsList");

            // An empty unit list closes the panel at once.
            if (obtainsList.Count == 0)
            {
                PanelManager.Back();
                return;
            }

            // Проверяем, достаточно ли всех возможных ресурсов для обучения всех выбранных юнитов
            bool needMoreResources = false;
            // Totals are summed per resource across all units and checked against city stock after
            // each addition, so the first running total that exceeds stock stops both loops.
            // Example: units needing 300 and 400 wood with 600 in stock; 300 passes, the total of
            // 700 fails, and needMoreResources becomes true.
            Dictionary<ResourceType, long> resources = new Dictionary<ResourceType, long>();
            foreach (var obtains in obtainsList)
            {
                foreach (var resource in obtains.Value.Resources)
                {
                    if (resources.ContainsKey(resource.Key))
                        resources[resource.Key] += resource.Value;
                    else
                        resources.Add(resource.Key, resource.Value);

                    if (resources[resource.Key] > DataHelper.GetResourceCount(resource.Key, Data.CityId))
                    {
                        needMoreResources = true;
                        break;
                    }
                }
                if (needMoreResources)
                    break;
            }

            if (!needMoreResources)
            {
                if (PanelManager.Instance.PreviousData != null)
                {
                    Dictionary<UnitId, int> SendObtainsList = new Dictionary<UnitId, int>();
                    foreach (var obtains in obtainsList)
                        SendObtainsList.Add(obtains.Key, obtains.Value.Count);

                    PanelManager.Instance.GetPanel<BuildingPanel>().Data.Set("selectedUnits", SendObtainsList);
                }

                PanelManager.Back();
                return;
            }            
        }
        // Reached when there is no "obtainsList", or when its resources are still short and Data
        // also holds "obtains" and "count".
        if (Data.Contain("obtains") && Data.Contain("count"))
        {
            float costBonus = Data.Contain("costBonus") ? Data.Get<float>("costBonus") : 1;

            // Проверяем, достаточно ли всех возможных ресурсов для постройки / обучения уровней
            Condition problems = DataHelper.GetUpgradeProblems(Data.CityId, Data.Get<DictionaryInfo.Obtains>("obtains"),
                                                               Data.Get<int>("count"), costBonus, false);

            // Still short, so the panel stays open.
            if (ContainsResourceProblems(problems))
                return;

            if (PanelManager.Instance.PreviousData != null)
            {
                int SendObtainsList = Data.Get<int>("count");
                PanelManager.Instance.PreviousData.Set("selectedUnits", SendObtainsList);
            }
            PanelManager.Back();
            return;
        }
    }

    /// <summary>
    /// Moves Selected and the suitable mark onto the single item GetSuitableItem picks, and clears
    /// them on every other row. ByComboChances rows also lose their buy-and-use button and price.
    /// </summary>
    private void UpdateSuitable()
    {
        var resourceItems = _scroll.GetChilds<ResourceItem>();
        var suitableItem = GetSuitableItem();

        foreach (var resourceItem in resourceItems)
        {
            // пока все редкие ресурсы будут пользоваться без подтверджения
            if (resourceItem.Item.AccessType == ItemAccessTypes.ByComboChances)
            {
                resourceItem.BuyAndUseButtonVisible = false;
                resourceItem.PriceVisible = false;
            }

            if (resourceItem.Item == suitableItem)
            {
                resourceItem.Selected = true;
                resourceItem.SuitableMarkVisible = true;
            }
            else
            {
                resourceItem.Selected = false;
                resourceItem.SuitableMarkVisible = false;
            }
        }
    }

    /// <summary>
    /// Returns the item to highlight. For "obtainsList" it sums costs per resource as UpdateData
    /// does, and at the first resource whose total exceeds stock and that maps to an item type, it
    /// returns the item found for that gap. It returns null if nothing is short or nothing maps.
    /// For a single "obtains" it takes the first resource problem that maps to an item type.
    /// </summary>
    private DictionaryInfo.Item GetSuitableItem()
    {
        List<DictionaryInfo.Item> suitableItems = new List<DictionaryInfo.Item>();
        List<DictionaryInfo.Item> items = new List<DictionaryInfo.Item>();

        if (Data.Contain("obtainsList"))
        {
            var obtainsList = Data.Get<Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>>("obtainsList");

            // An empty list closes the panel and yields no item.
            if (obtainsList.Count == 0)
            {
                PanelManager.Back();
                return null;
            }

            // Проверяем, достаточно ли всех возможных ресурсов для обучения всех выбранных юнитов
            Dictionary<ResourceType, long> resources = new Dictionary<ResourceType, long>();
            foreach (var obtains in obtainsList)
            {
                foreach (var resource in obtains.Value.Resources)
                {
                    if (resources.ContainsKey(resource.Key))
                        resources[resource.Key] += resource.Value;
                    else
                        resources.Add(resource.Key, resource.Value);

                    if (resources[resource.Key] > DataHelper.GetResourceCount(resource.Key, Data.CityId))
                    {
                        ItemType itemType = ConvertToItemType(resource.Key);

                        // Resources with no matching item type are skipped, and the running totals
                        // keep growing.
                        if (itemType != ItemType.None)
                        {
                            List<DictionaryInfo.Item> resourceItems = GetResourceItems(itemType);
                            DictionaryInfo.Item item = DataHelper.FindSuitableItem(resourceItems,
                                    (long)resource.Value - DataHelper.GetResourceCount(resource.Key, Data.CityId));
                            resourceItems.Remove(item);
                            suitableItems.Add(item);
                            items.AddRange(resourceItems);

                            List<DictionaryInfo.Item> newItems = new List<DictionaryInfo.Item>();
                            newItems.AddRange(suitableItems);
                            items.Sort((it1, it2) => it1.Value - it2.Value);
                            newItems.AddRange(items);
                            return newItems.Count > 0 ? newItems[0] : null;
                        }
                        else
                            continue;
                    }
                }
            }
            return null;
        }
        else
        {
            // Read without a Contain check, so both keys must be present whenever "obtainsList" is
            // absent.
            DictionaryInfo.Obtains obtains = Data.Get<DictionaryInfo.Obtains>("obtains");
            int count = Data.Get<int>("count");
            float costBonus = Data.Contain("costBonus") ? Data.Get<float>("costBonus") : 1;

            // Проверяем, достаточно ли всех возможных ресурсов для постройки / обучения уровней
            Condition problems = DataHelper.GetUpgradeProblems(Data.CityId, obtains, count, costBonus, false);

            foreach (PriceBase price in problems.Prices)
            {
                if (price.Type != PriceType.Resource)
                    continue;

                ResourcePrice resourcePrice = (ResourcePrice)price;
                ItemType itemType = ConvertToItemType(resourcePrice.ResourceType);

                if (itemType != ItemType.None)
                {
                    List<DictionaryInfo.Item> resourceItems = GetResourceItems(itemType);
                    DictionaryInfo.Item item = DataHelper.FindSuitableItem(resourceItems,
                            count * resourcePrice.Value - DataHelper.GetResourceCount(resourcePrice.ResourceType, Data.CityId));
                    resourceItems.Remove(item);
                    suitableItems.Add(item);
                    items.AddRange(resourceItems);
                }
                else
                    continue;
            }

            List<DictionaryInfo.Item> newItems = new List<DictionaryInfo.Item>();
            newItems.AddRange(suitableItems);
            items.Sort((it1, it2) => it1.Value - it2.Value);
            newItems.AddRange(items);
            // The first suitable item found, or null if the problems had no resource price with an
            // item type.
            return newItems.Count > 0 ? newItems[0] : null;
        }
    }

    /// <summary>
    /// Skipped entirely while BuyableItem.WaitingForUse is set. The first row of each item type
    /// gets the suitable mark, and only the very first row is Selected. Example: [foodA, foodB,
    /// woodA] gives foodA selected and marked, foodB plain, and woodA marked but not selected.
    /// </summary>
    private void FillList()
    {
        if (BuyableItem.WaitingForUse) return;

        List<DictionaryInfo.Item> items = Data.Contain("obtainsList") ? GetItemsFromObtainsList() : GetItems();

        // Saved before clearing and restored after Update, so a rebuilt list keeps its scroll
        // position.
        Vector2 dragAmount = _scroll.DragAmount;
        _scroll.CleanChilds();
        List<ItemType> types = new List<ItemType>(4);

        bool selected = true;
        foreach (DictionaryInfo.Item item in items)
        {
            ResourceItem resourceItem = new ResourceItem("GameItem");
            resourceItem.SetItem(item);
            resourceItem.Selected = selected;
            resourceItem.UseClick += UseClickHandler;

            _scroll.AddChild<ResourceItem>(resourceItem);

            if (types.Contains(item.Type))
                continue;

            types.Add(item.Type);
            resourceItem.SuitableMarkVisible = true;
            selected = false;
        }

        _scroll.Update();
        _scroll.ResetPosition(dragAmount);
    }

    /// <summary>
    /// Only non-money uses send UseItem here and set Result true. Both paths subscribe to Waiting
    /// so the highlight is refreshed once the server answers.
    /// </summary>
    private void UseClickHandler(BaseItem.UseItemData data)
    {
        if (!data.Money)
        {
            SoundManager.Instance.PlaySoundByName("apply_subject", string.Empty);
            CoreBase.Server.Item.UseItem(Data.CityId, data.Item.Id, data.Count);

            data.Result = true;
        }
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    /// <summary>
    /// None leaves the subscription in place. Any other command unsubscribes, and only End
    /// refreshes, one frame later through Helper.Wait1Frame.
    /// </summary>
    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if (command == CommandWaitingType.None)
            return;

        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
        if (command != CommandWaitingType.End)
            return;

        Helper.Wait1Frame(UpdateSuitable);
    }

    /// <summary>
    /// Sums costs per item type across all units. For each type whose total exceeds stock, the
    /// suitable item goes first; all other candidates follow, sorted by Value ascending. Example:
    /// wood totals 700 against 600 in stock, so FindSuitableItem gets the wood items and 100.
    /// </summary>
    private List<DictionaryInfo.Item> GetItemsFromObtainsList()
    {
        Dictionary<ItemType, long> resources = new Dictionary<ItemType, long>();
        Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData> obtainsList = Data.Get<Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>>("obtainsList");

        foreach (var obtains in obtainsList)
        {
            foreach (var resource in obtains.Value.Resources)
            {
                if (resources.ContainsKey(ConvertToItemType(resource.Key)))
                    resources[ConvertToItemType(resource.Key)] += resource.Value;
                else
                    resources.Add(ConvertToItemType(resource.Key), resource.Value);
            }
        }

        var suitableItems = new List<DictionaryInfo.Item>();
        var items = new List<DictionaryInfo.Item>();

        foreach (var resource in resources)
        {
            long curCount = DataHelper.GetResourceCount(ConvertToResourceType(resource.Key), Data.CityId);

            // Types already covered by stock add no items at all.
            if ((long)resource.Value - curCount <= 0)
                continue;

            var resourceItems = GetResourceItems(resource.Key);

            var item = DataHelper.FindSuitableItem(resourceItems, (long)resource.Value - curCount);
            resourceItems.Remove(item);
            suitableItems.Add(item);
            items.AddRange(resourceItems);
        }

        var newItems = new List<DictionaryInfo.Item>();
        newItems.AddRange(suitableItems);
        items.Sort((it1, it2) => it1.Value - it2.Value);
        newItems.AddRange(items);

        return newItems;
    }

    /// <summary>
    /// Builds the same list as GetItemsFromObtainsList, from the resource prices that
    /// GetUpgradeProblems reports for one obtains.
    /// </summary>
    private List<DictionaryInfo.Item> GetItems()
    {
        DictionaryInfo.Obtains obtains = Data.Get<DictionaryInfo.Obtains>("obtains");
        int count = Data.Get<int>("count");
        float costBonus = Data.Contain("costBonus") ? Data.Get<float>("costBonus") : 1;

        // Проверяем, достаточно ли всех возможных ресурсов для постройки / обучения уровней
        Condition problems = DataHelper.GetUpgradeProblems(Data.CityId, obtains, count, costBonus, false);

        var suitableItems = new List<DictionaryInfo.Item>();
        var items = new List<DictionaryInfo.Item>();

        // Non-resource prices and resources with no item type add nothing.
        foreach (PriceBase price in problems.Prices)
        {
            if (price.Type != PriceType.Resource)
                continue;

            ResourcePrice resourcePrice = (ResourcePrice)price;
            ItemType itemType = ConvertToItemType(resourcePrice.ResourceType);

            if (itemType != ItemType.None)
            {
                var resourceItems = GetResourceItems(itemType);
                DictionaryInfo.Item item = DataHelper.FindSuitableItem(resourceItems,
                        count * resourcePrice.Value - DataHelper.GetResourceCount(resourcePrice.ResourceType, Data.CityId));
                resourceItems.Remove(item);
                suitableItems.Add(item);
                items.AddRange(resourceItems);
            }
            else
                continue;
        }

        var newItems = new List<DictionaryInfo.Item>();
        newItems.AddRange(suitableItems);
        items.Sort((it1, it2) => it1.Value - it2.Value);
        newItems.AddRange(items);

        return newItems;
    }

    /// <summary>
    /// Collects dictionary items of the given type that are sold in the shop. ByComboChances items
    /// appear only if the user already owns one. The result is a new list sorted by Value
    /// ascending, so callers can Remove from it freely.
    /// </summary>
    private List<DictionaryInfo.Item> GetResourceItems(ItemType type)
    {
        var resourceItems = new List<DictionaryInfo.Item>();
        foreach (var pair in CoreBase.Game.Dictionary.Items)
        {
            if (pair.Value.Type != type)
                continue;

            if (!pair.Value.IsUseShop)
                continue;

            if (pair.Value.AccessType == ItemAccessTypes.ByComboChances)
            {
                if (!CoreBase.Game.User.Items.ContainsKey(pair.Value.Id))
                    continue;
            }

            resourceItems.Add(pair.Value);
        }
        resourceItems.Sort((it1, it2) => it1.Value - it2.Value);

        return resourceItems;
    }

    /// <summary>
    /// Default bottom spacing of 12, passed with position -1; subclasses may replace it.
    /// </summary>
    protected virtual void AddAfterScrollSpacing(DynamicControl background)
    {
        background.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12), -1);
    }

    /// <summary>
    /// True only if at least one price is of type Resource. A null condition or an empty price list
    /// counts as no problem.
    /// </summary>
    private bool ContainsResourceProblems(Condition problems)
    {
        if (problems == null || problems.Prices.Count == 0)
            return false;

        for (int i = 0; i < problems.Prices.Count; i++)
        {
            if (problems.Prices[i].Type == PriceType.Resource)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Any resource type other than the five listed maps to ItemType.None, which callers use to
    /// skip the resource.
    /// </summary>
    private static ItemType ConvertToItemType(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Food:
                return ItemType.Food;
            case ResourceType.Gold:
                return ItemType.Gold;
            case ResourceType.Iron:
                return ItemType.Iron;
            case ResourceType.Stone:
                return ItemType.Stone;
            case ResourceType.Wood:
                return ItemType.Wood;
            default:
                return ItemType.None;
        }
    }

    /// <summary>
    /// Inverse of ConvertToItemType; unlisted item types give ResourceType.None.
    /// </summary>
    private static ResourceType ConvertToResourceType(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.Food:
                return ResourceType.Food;
            case ItemType.Gold:
                return ResourceType.Gold;
            case ItemType.Iron:
                return ResourceType.Iron;
            case ItemType.Stone:
                return ResourceType.Stone;
            case ItemType.Wood:
                return ResourceType.Wood;
            default:
                return ResourceType.None;
        }
    }
}
