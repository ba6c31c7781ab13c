/*
 * Lists hero-stat items that can raise a hero's set points toward the requirement of the set given
 * in panel data as "setId". CreateControls builds the caption, points bar and scroll, then
 * FillList puts the item suited to the missing points first. Using an item sends a server request
 * and waits on the Waiting event. Once set points reach the requirement, the panel steps back.
 * Clean drops both subscriptions and the cached state.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Data;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class HeroSetsAddPointsPanel : CaptionPanel
{
    protected BackgroundControl Background;
    /// <summary>
    /// Item whose use request is pending; set on click and cleared when the waiting command reports
    /// back.
    /// </summary>
    private DictionaryInfo.Item _item;

    /// <summary>
    /// Cached hero-stat items, built once and reset by Clean.
    /// </summary>
    private System.Collections.Generic.List<DictionaryInfo.Item> _itemList;
    protected Scroll Scroll;
    /// <summary>
    /// Item last placed at the top of the list; comparing against it lets FillList skip rebuilding
    /// when the choice has not changed.
    /// </summary>
    private DictionaryInfo.Item _suitableItem;

    #region Override methods

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.HeroManager.HeroSetPointsChanged -= HeroSetPointsChangedHandler;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
        // Resetting these makes the next CreateControls re-read the dictionary and rebuild the
        // list from scratch.
        _suitableItem = null;
        _item = null;
        _itemList = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        int setId = Data.Get<int>("setId");
        Caption = string.Format(Language.SetHero.OpeningSlotCaption, setId);
        AddTopBorder();
        Background = new BackgroundControl();
        AddChild(Background);
        AddTopSpacing();

        Background.AddChild(IoCSetup.Resolve<HeroPointsForSetBarControl>());
        AddSmallSpacing();
        Scroll = Background.AddChild<Scroll>();
        AddBottomSpacing();
        FillList();
        CoreBase.Game.HeroManager.HeroSetPointsChanged += HeroSetPointsChangedHandler;
    }

    #endregion

    #region Virtual methods

    protected virtual void AddTopBorder()
    {
    }

    protected virtual void AddTopSpacing()
    {
        Background.AddChild(new VBorderSpacingControl(14));
    }

    protected virtual void AddSmallSpacing()
    {
        Background.AddChild(new VBorderSpacingControl(6));
    }

    protected virtual void AddBottomSpacing()
    {
        Background.AddChild(new VBottomBorderSpacingControl(12));
    }

    protected virtual void AddScrollSpacing()
    {
        Scroll.AddChild(new SpacingControl(0, 3));
    }

    #endregion

    private void FillList()
    {
        if (_itemList == null)
        {
            _itemList = GetPointsForSetItems();
        }

        HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
        Dictionary<int, DictionaryInfo.HeroSet> heroSets = CoreBase.Game.Dictionary.HeroSets;
        int setId = Data.Get<int>("setId");
        // Points still missing, e.g. a set requiring 300 with the hero at 120 gives 180.
        float requirePoints = heroSets[setId].RequeredPoints - hero.SetsPoints;
        DictionaryInfo.Item suitableItem = DataHelper.FindSuitableItem(_itemList, requirePoints);
        // Also returns when both are null, which leaves the scroll empty.
        if (_suitableItem == suitableItem)
        {
            return;
        }

        _suitableItem = suitableItem;
        Scroll.CleanChilds();
        System.Collections.Generic.List<DictionaryInfo.Item> bottomList = new System.Collections.Generic.List<DictionaryInfo.Item>();
        // Lower-valued items are each inserted at the front, so they end up in reverse list order.
        for (int i = 0; i < _itemList.Count; i++)
        {
            if (_itemList[i].Value < _suitableItem.Value)
            {
                bottomList.Insert(0, _itemList[i]);
            }
        }

        // Walking backward and appending puts higher-valued items after them, also reversed; items
        // whose Value equals the chosen one's are not added.
        for (int i = _itemList.Count - 1; i >= 0; i--)
        {
            if (_itemList[i].Value > _suitableItem.Value)
            {
                bottomList.Insert(bottomList.Count, _itemList[i]);
            }
        }

        // Example: values [10, 50, 100, 500] with 100 chosen give [50, 10], then [50, 10, 500],
        // and finally [100, 50, 10, 500].
        bottomList.Insert(0, _suitableItem);
        foreach (DictionaryInfo.Item item in bottomList)
        {
            ResourceItem resourceItem = new ResourceItem("GameItem");
            resourceItem.SetItem(item);
            resourceItem.UseClick += ItemOnUseClick;
            AddScrollSpacing();
            Scroll.AddChild(resourceItem);
            resourceItem.LoadImage();
        }

        Scroll.Update();
    }

    private System.Collections.Generic.List<DictionaryInfo.Item> GetPointsForSetItems()
    {
        System.Collections.Generic.List<DictionaryInfo.Item> result = new System.Collections.Generic.List<DictionaryInfo.Item>();
        foreach (KeyValuePair<int, DictionaryInfo.Item> pair in CoreBase.Game.Dictionary.Items)
        {
            if (pair.Value.Type == Dictionary.ItemType.HeroStat)
            {
                result.Add(pair.Value);
            }
        }

        return result;
    }

    private void HeroSetPointsChangedHandler()
    {
        int setId = Data.Get<int>("setId");
        HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
        Dictionary<int, DictionaryInfo.HeroSet> heroSets = CoreBase.Game.Dictionary.HeroSets;
        // Closes the panel once the set is fully paid, e.g. 300 required and 300 held.
        if (heroSets[setId].RequeredPoints <= hero.SetsPoints)
        {
            PanelManager.Back();
        }
    }

    private void ItemOnUseClick(BaseItem.UseItemData data)
    {
        // Uses paid with money return here without a request and without setting Result.
        if (data.Money)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("apply_subject");
        _item = data.Item;
        // Sends the use request with the clicked count; its completion arrives through the Waiting
        // event subscribed next.
        CoreBase.Server.Item.UseItem(1, _item.Id, data.Count);
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
        data.Result = true;
    }

    private void WaitUseCommandHandler(string v1, CommandWaitingType type, int error)
    {
        // None notifications are ignored; any other type ends the wait, logs the item and
        // unsubscribes.
        if (type == CommandWaitingType.None)
        {
            return;
        }

        if (_item != null)
        {
            CoreBase.Log(string.Format("Item used: '{0}'", _item.Name));
        }

        _item = null;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
    }
}
