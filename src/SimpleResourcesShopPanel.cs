/*
 * Lists the shop items of one item type, taken from the panel data, and lets the player use an
 * owned item rather than buy one. CreateControls sets the caption, then builds a background. The
 * background gets virtual top and bottom spacing hooks with a scroll between them, and FillList
 * fills the scroll. FillList takes the matching dictionary items, sorts them by price and rebuilds
 * the scroll while keeping its drag position. Using an item sends a use request and subscribes
 * WaitUseCommandHandler to the plugin's waiting notifications, and that handler removes itself
 * once a non-start notification arrives.
 */
using System;
using System.Collections.Generic;

using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;


public class SimpleResourcesShopPanel : CaptionPanel
{
    private Scroll _scroll;
    private ItemType _currentItemType;

    public SimpleResourcesShopPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The "itemType" value must be in the panel data before CreateControls runs, because it
        // fixes both the caption and the list filter.
        _currentItemType = Data.Get<ItemType>("itemType");

        if (_currentItemType == ItemType.ResourceBuilding)
        {
            Caption = Language.ItemsOfResourseReplenishment_Dialog.Win_Name_Materials;
        }
        else
        {
            Caption = Language.ItemsOfResourseReplenishment_Dialog.Win_Name;
        }

        AddTopContol(this);
        var bg = AddChild(new BackgroundControl());
        AddTopSpacing(bg);
        _scroll = bg.AddChild<Scroll>();
        AddBottomSpacing(bg);

        FillList();
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
    }

    protected virtual void AddTopSpacing(DynamicControl bg)
    {
        bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    /// <summary>
    /// This hook is empty by default. It receives the panel itself, not the background, so a
    /// derived panel can add a control above the list.
    /// </summary>
    protected virtual void AddTopContol(DynamicControl bg)
    {
    }

    private void FillList()
    {
        // The list is left unchanged while a bought item is waiting to be used.
        if (BuyableItem.WaitingForUse)
        {
            return;
        }

        List<DictionaryInfo.Item> items = GetResourceItems(_currentItemType);
        // The drag amount is saved before CleanChilds and restored after Update, so a rebuild does
        // not scroll the list back to the top.
        Vector2 prevDragAnount = _scroll.DragAmount;
        _scroll.CleanChilds();

        for (int i = 0; i < items.Count; i++)
        {
            var panel = new ResourceItem("GameItem");
            panel.SetItem(items[i]);
            panel.UseClick += UseClickHandler;
            _scroll.AddChild(panel);
        }

        _scroll.Update();
        _scroll.ResetPosition(prevDragAnount);
    }

    private void UseClickHandler(BaseItem.UseItemData data)
    {
        // A money purchase is not handled here and leaves Result false.
        if (data.Money)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("apply_subject", string.Empty);
        CoreBase.Server.Item.UseItem(Data.CityId, data.Item.Id, data.Count);
        data.Result = true;
        // The subscription is added after the request is sent. WaitUseCommandHandler removes it
        // again.
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        // Start notifications are ignored, so the handler stays subscribed until the next
        // notification arrives.
        if (command == CommandWaitingType.Start)
        {
            return;
        }

        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
        if (command != CommandWaitingType.End)
        {
            return;
        }
    }

    /// <summary>
    /// An item is kept only if it has the requested type, is marked for shop use and, when it is
    /// purchase-only, is already in the user's inventory.
    /// </summary>
    private List<DictionaryInfo.Item> GetResourceItems(ItemType type)
    {
        var items = new List<DictionaryInfo.Item>();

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

            if (pair.Value.AccessType == ItemAccessTypes.PurchaseOnly &&
                !CoreBase.Game.User.Items.ContainsKey(pair.Value.Id))
            {
                continue;
            }

            items.Add(pair.Value);
        }

        // The comparison subtracts prices, so a cheaper item sorts first. For example, prices 50
        // and 10 give 40 and put the item priced 10 ahead.
        items.Sort((DictionaryInfo.Item it1, DictionaryInfo.Item it2) => it1.RealMoney - it2.RealMoney);
        return items;
    }

    /// <summary>
    /// Maps the five resource kinds to the item types of the same name, for example Wood to
    /// ItemType.Wood. Any other value maps to ItemType.None.
    /// </summary>
    private static ItemType ConvertToItemType(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Crystal:
                return ItemType.Crystal;
            case ResourceType.Food:
                return ItemType.Food;
            case ResourceType.Gold:
                return ItemType.Gold;
            case ResourceType.Wood:
                return ItemType.Wood;
            case ResourceType.Iron:
                return ItemType.Iron;
        }

        return ItemType.None;
    }

    /// <summary>
    /// This is the reverse of ConvertToItemType. Any item type that is not one of the five
    /// resources maps to ResourceType.None.
    /// </summary>
    private static ResourceType ConvertToResourceType(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.Crystal:
                return ResourceType.Crystal;
            case ItemType.Food:
                return ResourceType.Food;
            case ItemType.Gold:
                return ResourceType.Gold;
            case ItemType.Wood:
                return ResourceType.Wood;
            case ItemType.Iron:
                return ResourceType.Iron;
        }

        return ResourceType.None;
    }
}
