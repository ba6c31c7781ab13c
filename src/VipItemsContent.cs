/*
 * CreateControls builds the header, spacings and a ListBox, and subscribes to VIP status changes.
 * The header is an experience bar for VipActivation items and a points status block otherwise.
 * RebuildItems uses _list, so it needs CreateControls to have run first. Rebuilding hides the
 * existing tiles and appends fresh ones for the group, sorted by SortId. Clicking use on a tile
 * sends a server request, and Clean unsubscribes and returns the tiles to a pool.
 */
using System.Collections.Generic;

using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

/// <summary>
/// Lists the membership items of the item type taken from the screen data and of the group that
/// RebuildItems is given, with a header chosen by that type.
/// </summary>
public class VipItemsContent : VerticalDynamicContent
{
    private ListBox _list;
    private int _vipLevel;
    private IItemActionValidator _actionValidator;

    public VipItemsContent(string prefab = "EmptyControlWithBackground")
        : base(prefab, 768)
    {
        _layoutType = LayoutType.Vertical;
        _actionValidator = IoCSetup.Resolve<IItemActionValidator>();
    }

    public void RebuildItems(ItemGroup group)
    { 
        // Locks updates around hiding and filling so layout is not recomputed for each child. The
        // list then scrolls back to the top.
        LockUpdate(true);
        // Hidden tiles stay in the list as children until Clean moves them to the pool.
        HideAll();
        FillItems(group);
        LockUpdate(false);
        _list.ScrollToPosition(0);
    }

    public override void Clean()
    {
        // Removes the handler added in CreateControls.
        CoreBase.Game.VipStatusManager.Changed -= VipStatusChangedHandler;
        SaveItemsToPool();
        base.Clean();
    }

    private void SaveItemsToPool()
    {
        // Tiles are pooled first and only then detached from the list.
        _list.AddChildsToPool<BaseItem>();
        _list.CleanChilds();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        AddUpSpacing();

        // The "itemType" screen data value picks which header control is added.
        if (Data.Get<ItemType>("itemType") == ItemType.VipActivation)
        {
            AddChild<VipExpBarControl>(IoCSetup.Resolve<VipExpBarControl>());
        }
        else
        {
            AddChild<VipPointsStatusContent>(IoCSetup.Resolve<VipPointsStatusContent>());
        }

        AddSpacingAfterHeader();
        
        _list = AddChild<ListBox>();
        _list.DecelerationAmount = 0.79F;
        _list.ListDirection = UIListBox.ListDirection.TopToBottom;
        _list.Anchor = HorizontalAnchor.Center;

        AddBottomSpacing();
        
        _vipLevel = CoreBase.Game.User.VipStatusData.Id;
        
        CoreBase.Game.VipStatusManager.Changed += VipStatusChangedHandler;
    }
    
    protected virtual void AddUpSpacing()
    {
        var upSpacing = AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17));
    }

    protected virtual void AddSpacingAfterHeader()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6));
    }

    protected virtual void AddBottomSpacing()
    {
       var bottomSpacing = AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
    }
    
    private void VipStatusChangedHandler(VipStatusData data)
    {
        
    }

    private void FillItems(ItemGroup group)
    {
        _list.AllowScroll = true;
        var itemType = Data.Get<ItemType>("itemType");
        
        var sorted = new List<DictionaryInfo.Item>();
        
        foreach (var pair in CoreBase.Game.Dictionary.Items)
        {
            // Items must match both the screen's item type and the requested group.
            if(pair.Value.Type != itemType || pair.Value.ItemGroup != group) {continue;}
            sorted.Add(pair.Value);
        }
        
        // Ascending SortId. For example, SortIds 3 and 7 compare as -4, so 3 comes first.
        sorted.Sort((def1, def2) => def1.SortId - def2.SortId);
        
        for (int i = 0; i < sorted.Count; i++)
        {
            var item = sorted[i];
            var userItem = DataHelper.GetUserItem(item.Id);
            // VisibleInDb items are listed only when GetUserItem finds a user copy.
            if (userItem == null && item.AccessType == ItemAccessTypes.VisibleInDb)
            {
            continue;
            }
            // Tiles are resolved by both item type and id, then given the shared action validator.
            var itemTile = IoCSetup.Resolve<VipItem>(item.Type, item.Id);
            itemTile.ActionValidator = _actionValidator;
            itemTile.UseClick += ItemUseClickHandler;            
            _list.AddChild<VipItem>(itemTile);
            itemTile.SetItem(item);        
        }
    }

    private void HideAll()
    {
        for (int i = 0; i < _list.ChildCount; i++)
        {
            var child = _list.GetChild(i);
            child.Visible = false;
            // Children that are not VipItem are only hidden.
            VipItem itemControl = child as VipItem;
            if (itemControl != null)
            {                
                itemControl.SetItem(null);
            }
        }
    }

    private void ItemUseClickHandler(BaseItem.UseItemData data)
    {
        // Uses flagged as Money are not handled here, and Result is left unchanged.
        if(data.Money) { return; }
        SoundManager.Instance.PlaySoundByName("apply_subject", string.Empty);
        CoreBase.Server.Item.UseItem(Data.CityId, data.Item.Id, data.Count);
        // Result is set to true as soon as the request is sent, without waiting for a server
        // reply.
        data.Result = true;
    }
}
