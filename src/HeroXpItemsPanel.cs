/*
 * Builds a panel that lists hero experience items, with an experience bar above a scroll of item
 * controls. The items are ordered around the one that best fits the XP still needed for the next
 * level. CreateControls lays out the parts through overridable spacing hooks and calls FillList
 * once. Clicking an item sends a use request and listens on BasePlugin.Waiting until the command
 * finishes. Clean clears _suitableItem so that a later FillList rebuilds the scroll.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Панель пополнения опыта героя
/// </summary>
public class HeroXpItemsPanel : CaptionPanel
{
	protected DictionaryInfo.Item _item;
	protected DictionaryInfo.Item _suitableItem;
	protected List<DictionaryInfo.Item> _itemList;
	protected DynamicControl _background;
	protected Scroll _scroll;

    public HeroXpItemsPanel()
        : base()
    {
    }

    public override void Clean()
    {
        base.Clean();
        // Resetting this lets the next FillList rebuild the scroll even when it picks the same
        // item.
        _suitableItem = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.PalaceWarrior_BuyHeroExperience_Screen.Win_Name;

        TopBorder();

        _background = new BackgroundControl();
        AddChild(_background);

        AddTopSpacing();
        _background.AddChild(IoCSetup.Resolve<HeroExpBarControl>());

        AddSpacing();
        _scroll = _background.AddChild<Scroll>();

        AddBottomSpacing();
        
        FillList();
    }

    protected virtual void AddTopSpacing()
    {
        _background.AddChild(new VBorderSpacingControl(14));
    }

    protected virtual void AddBottomSpacing()
    {
        _background.AddChild(new VBottomBorderSpacingControl(12));
    }

    protected virtual void AddSpacing()
    {
        _background.AddChild(new VBorderSpacingControl(6));
    }

    protected virtual void TopBorder()
    {
    }

    protected virtual void AddBetweenItemsSpacing()
    {
        _scroll.AddChild(new SpacingControl(0, 3));
    }

    protected virtual void FillList()
    {
        if (_itemList == null)
        {
            _itemList = GetXpItems();
        }

        var hero = CoreBase.Game.User.CurrentCity.Hero;
        var levels = CoreBase.Game.Dictionary.HeroLevels;
        // The target XP comes from the next level's entry, or from the entry keyed by levels.Count
        // when no next level exists.
        var levelMaxXp = levels.ContainsKey(hero.Level + 1) ? levels[hero.Level + 1].Xp : levels[levels.Count].Xp;
        // XP is rounded up before subtracting: a target of 2000 and hero XP of 1234.2 give 2000 -
        // 1235 = 765.
        int value = levelMaxXp - (int)Math.Ceiling((double)hero.Xp);
        
        var item = DataHelper.FindSuitableItem(_itemList, value);
        if (_suitableItem == item)
        {
            return;
        }
        _suitableItem = item;

        _scroll.CleanChilds();

        // Uses the same order as the spell power panel: the suitable item first, then lower
        // values, then higher values, each group in reverse list order. Items whose Value equals
        // the suitable one's are left out.
        var arr = new List<DictionaryInfo.Item>();
        for (int i = 0; i < _itemList.Count; i++)
        {
            if (_itemList[i].Value < _suitableItem.Value)
            {
                arr.Insert(0, _itemList[i]);
            }
        }

        for (int i = _itemList.Count - 1; i >= 0; i--)
        {
            if (_itemList[i].Value > _suitableItem.Value)
            {
                arr.Insert(arr.Count, _itemList[i]);
            }
        }

        arr.Insert(0, _suitableItem);

        foreach (var item1 in arr)
        {
            var element = new ResourceItem("GameItem");
            element.SetItem(item1);
            element.UseClick += ItemOnUseClick;

            AddBetweenItemsSpacing();
            _scroll.AddChild(element);

            // Images load at once here, and the scroll is updated after all children are added.
            element.LoadImage();
        }

        _scroll.Update();
    }

    protected List<DictionaryInfo.Item> GetXpItems()
    {
        var items = new List<DictionaryInfo.Item>();

        foreach (var item in CoreBase.Game.Dictionary.Items)
        {
            // Only XpSmall items are listed, with no store or ownership filter.
            if (item.Value.Type == ItemType.XpSmall)
            {
                items.Add(item.Value);
            }
        }

        return items;
    }

    protected void ItemOnUseClick(BaseItem.UseItemData data)
    {
        // Money clicks return without setting Result.
        if (data.Money)
        {
            return;
        }

        _item = data.Item;
        SoundManager.Instance.PlaySoundByName("apply_subject", string.Empty);
        CoreBase.Server.Item.UseItem(1, _item.Id, data.Count);
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
        data.Result = true;
    }

    void WaitUseCommandHandler(string v1, CommandWaitingType type, int error)
    {
        // Started is ignored; any later notification logs through Unity's Debug.Log, clears _item
        // and unsubscribes.
        if (type == CommandWaitingType.Started)
        {
            return;
        }

        if (_item != null)
        {
            UnityEngine.Debug.Log(string.Format("Item used: '{0}'", _item.Name));
        }

        _item = null;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
    }

    private void HeroXpChangedHandler()
    {
        FillList();
    }

    private void HeroLevelChangedHandler(int v)
    {
        FillList();
    }
}
