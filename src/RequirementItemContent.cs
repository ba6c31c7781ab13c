/*
 * Shows a scrolling list of the dictionary items whose type matches Data's "itemType".
 * CreateControls builds the list and subscribes to item changes, and Clean unsubscribes and
 * empties the list. RebuildItems refills the list while updates are locked. When the user's count
 * of "requiredItemId" reaches "requiredQuantity", the panel goes back by itself.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using DictionaryInfo;
using Data;
using static UIListBox;

public class RequirementItemContent : VerticalDynamicContent
{

    /// <summary>
    /// Resolved once in the constructor and used to add the top spacing in CreateControls.
    /// </summary>
    protected IRequirementItemContentHelper requirementItemContentHelper;

    public RequirementItemContent() : base("EmptyControlWithBackground")
    {
        _layoutType = LayoutType.Vertical;
        requirementItemContentHelper = IoCSetup.Resolve<IRequirementItemContentHelper>();
    }
    
    protected ListBox List { get; set; }

    #region override

    protected override void CreateControls()
    {
        base.CreateControls();
        requirementItemContentHelper.AddUpSpacing(this);
        List = AddChild<ListBox>();
        List.DecelerationAmount = 0.79f;
        List.ListDirection = ListDirection.TopToBottom;
        List.Anchor = HorizontalAnchor.Center;
        
        // Paired with the removal in Clean; the handler stays attached until Clean runs.
        CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
    }

    public override void Clean()
    {
        CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
        List.CleanChilds();
        base.Clean();
    }

    #endregion
    
    #region public methods
    
    /// <summary>
    /// Hides the old rows and appends fresh ones while updates are locked, then scrolls back to the
    /// top.
    /// </summary>
    public void RebuildItems(ItemGroup group)
    {
        LockUpdate(true);

        HideAll();

        FillItems();

        LockUpdate(false);

        List.ScrollToPosition(0);
    }
    
    #endregion

    #region private methods

    /// <summary>
    /// A requiredQuantity of -1 turns auto-closing off. Otherwise, with 5 required, the panel goes
    /// back once the user holds 5 or more of the item; if the user has no stored item, nothing
    /// happens.
    /// </summary>
    private void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        var requiredQuantity = Data.Get<int>("requiredQuantity");
        
        if (requiredQuantity == -1)
        {
            return;
        }
        
        var requiredItemId = Data.Get<int>("requiredItemId");
       
        var userItem = DataHelper.GetUserItem(requiredItemId);
        
        if (userItem == null)
        {
            return;
        }
        
        if (userItem.Count >= requiredQuantity)
        {
            PanelManager.Back();
        }
    }
    
    /// <summary>
    /// Collects every dictionary item of the required type, sorts them by ascending SortId, and
    /// adds a ShopItem row for each item that is not skipped.
    /// </summary>
    protected virtual void FillItems()
    {
        List.AllowScroll = true;

        // необходимый для требования тип ресурса
        var requiredItemType = Data.Get<ItemType>("itemType");

        var allItems = new List<Item>();
        
        foreach (var pair in CoreBase.Game.Dictionary.Items)
        {
            if (pair.Value.Type != requiredItemType)
            {
                continue;
            }            
            
            allItems.Add(pair.Value);
        }

        // сортировка предметов верховых за нижних
        allItems.Sort((def1, def2) =>
        {
            return def1.SortId - def2.SortId;
        }); 

        for (var i = 0; i < allItems.Count; ++i)
        {
            var item = allItems[i];
            
            // пропускаем предметы которых нету на складе юзера и так же их нету в магазине alliance shop
            if (DataHelper.GetUserItem(item.Id) == null && item.AccessType == ItemAccessTypes.AllianceUpgrade)
            {
                continue;
            }

            
            var itemContent = new ShopItem("GameItem");

            List.AddChild(itemContent);

            itemContent.SetItem(item);
            itemContent.LoadImage();
        }
    }

    /// <summary>
    /// Every row is hidden, and only ShopItem rows have their item cleared; nothing is removed from
    /// the list.
    /// </summary>
    protected virtual void HideAll()
    {
        for (var i = 0; i < List.ChildCount; ++i)
        {
            var child = List.GetChild(i);
            
            child.Visible = false;
            
            var content = child as ShopItem;
            
            if (content != null)
            {
                content.SetItem(null);
            }
        }
    }
    
    #endregion
}
