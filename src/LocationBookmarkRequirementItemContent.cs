/*
 * Variant of RequirementItemContent that lists the items of the required type as ResourceItem rows
 * instead of ShopItem rows; filtering, ordering and hiding follow the base version.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;
using Data;

internal class LocationBookmarkRequirementItemContent : RequirementItemContent
{
    public LocationBookmarkRequirementItemContent()
    {
        
    }

    #region override

    protected override void FillItems()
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
            // Ascending by SortId; subtracting the two ids works as a comparer as long as their
            // difference fits in an int.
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

            
            var itemContent = new ResourceItem("GameItem");

            List.AddChild(itemContent);

            itemContent.SetItem(item);
            itemContent.LoadImage();
            
        }
    }

    /// <summary>
    /// Rows are hidden but stay in the list; only ResourceItem rows have their item cleared.
    /// </summary>
    protected override void HideAll()
    {
        for (var i = 0; i < List.ChildCount; ++i)
        {
            var child = List.GetChild(i);
            
            child.Visible = false;
            
            var content = child as ResourceItem;
            
            if (content != null)
            {
                content.SetItem(null);
            }
        }
    }
    
    #endregion
}
