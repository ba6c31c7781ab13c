/*
 * Scroll of city skin items. It keeps an extra active-skin item at index 0 while the current city
 * has a boost skin. The other items are synced through CachedScroll.UpdateItems using the find,
 * create, update and clean overrides. Each created item's UseClick is routed to the handler from
 * the panel and detached when the item is cleaned.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Scripts;

class CitySkinsScroll : CachedScroll<BuyableBoostItem, DictionaryInfo.Item>
{
    private ActiveSkinBoostItem _activeItem;

    private ParameterHandler<BaseItem.UseItemData> _useClickHandler;

    public CitySkinsScroll(ParameterHandler<BaseItem.UseItemData> useClickHandler)
    {
        _useClickHandler = useClickHandler;
    }

    public void UpdateItems()
    {
        // Three cases: an existing active item is refreshed, a missing one is inserted first, and
        // one with no skin behind it is removed and cleaned.
        if (CoreBase.Game.User.CurrentCity.BoostSkin != null)
        {
            if (_activeItem != null)
                _activeItem.UpdateData();
            else
            {
                _activeItem = new ActiveSkinBoostItem();
                AddChild(_activeItem, 0);
            }
        }
        else if (_activeItem != null)
        {
            RemoveChild(_activeItem);
            _activeItem.Clean();
            _activeItem = null;
        }



        // Skin items are sorted with CitySkinsComparison before syncing.
        List<DictionaryInfo.Item> items = ResourcesHelper.GetResourceItems(ItemType.CitySkin, ResourcesHelper.CitySkinsComparison);

        UpdateItems(items);
    }

    protected override BuyableBoostItem FindItem(List<BuyableBoostItem> toDelete, DictionaryInfo.Item data)
    {
        // An existing item is reused only when it holds the same Item instance, compared by
        // reference.
        return toDelete.Find(item => item.Item == data);
    }

    protected override void UpdateItem(BuyableBoostItem item, DictionaryInfo.Item data)
    {
        item.SetItem(data);
    }

    protected override BuyableBoostItem CreateItem(DictionaryInfo.Item data)
    {
        BuyableBoostItem item = IoCSetup.Resolve<BuyableBoostItem>();
        item.SetItem(data);
        // Paired with the unsubscribe in CleanItem.
        item.UseClick += _useClickHandler;

        return item;
    }

    protected override void CleanItem(BuyableBoostItem item)
    {
        item.UseClick -= _useClickHandler;

        item.Clean();
    }
}
