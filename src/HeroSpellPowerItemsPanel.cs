/*
 * Builds a panel that lists hero spell power items to use, with a spell power bar above a scroll
 * of item controls. CreateControls lays out the background, bar and scroll through overridable
 * spacing hooks, then fills the list. It also subscribes to HeroSpellPowerChanged, which closes
 * the panel once spell power reaches the common maximum. Clicking an item sends a use request and
 * listens on BasePlugin.Waiting until the command finishes. Clean unsubscribes and clears
 * _suitableItem so that the next CreateControls rebuilds the list.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using Server;

/// <summary>
/// Панель пополнения энергии героя
/// </summary>
public class HeroSpellPowerItemsPanel : CaptionPanel
{
	/// <summary>
	/// Holds the item of the last use request; WaitUseCommandHandler reads it for its log line and
	/// then clears it.
	/// </summary>
	protected DictionaryInfo.Item _item;
    protected DynamicControl _background;
    protected Scroll _scroll;
    /// <summary>
    /// Holds the item chosen for the current missing amount; FillList compares against it and skips
    /// the rebuild when the choice is unchanged.
    /// </summary>
    protected DictionaryInfo.Item _suitableItem;
    /// <summary>
    /// Built on the first FillList and kept afterwards, since Clean does not clear it.
    /// </summary>
    protected List<DictionaryInfo.Item> _itemList;

    public HeroSpellPowerItemsPanel()
		: base()
	{
	}

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.HeroManager.HeroSpellPowerChanged -= HeroSpellPowerChanged;
        _suitableItem = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.ItemsOfResourseReplenishment_Dialog.Win_Name_Hero_Energy;
        
        TopBorder();
        
        _background = AddChild<BackgroundControl>();

        AddTopSpacing();
        _background.AddChild(IoCSetup.Resolve<HeroSpellPowerBarControl>());

        AddSpacing();
        _scroll = _background.AddChild<Scroll>();

        AddBottomSpacing();
        
        FillList();
        
        CoreBase.Game.HeroManager.HeroSpellPowerChanged += HeroSpellPowerChanged;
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
            _itemList = GetSpellPowerItems();
        }

        // Missing spell power: a max of 1000 with a current value of 300 gives 700, and that
        // amount decides which item is shown first.
        int value = CoreBase.Game.User.CurrentCity.Hero.SpellPowerMax - CoreBase.Game.User.CurrentCity.Hero.SpellPower;
        var item = DataHelper.FindSuitableItem(_itemList, value);

        if (_suitableItem == item)
        {
            return;
        }

        _suitableItem = item;

        _scroll.CleanChilds();

        // The order is the suitable item, then lower-valued items in reverse list order, then
        // higher-valued items in reverse list order. For example, values [100, 500, 1000, 5000]
        // with 1000 suitable give [1000, 500, 100, 5000]. Other items with exactly the suitable
        // item's Value fall into neither loop and are left out.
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

        for (int i = 0; i < arr.Count; i++)
        {
            var cachedItem = arr[i];
            var element = new ResourceItem("GameItem");
            element.SetItem(cachedItem);
            element.UseClick += ItemOnUseClick;

            AddBetweenItemsSpacing();
            _scroll.AddChild(element);

            // Image loading is handed to Helper.WaitFrame with 5 instead of running at once.
            Helper.WaitFrame(5, element.LoadImage);
        }
    }

    protected List<DictionaryInfo.Item> GetSpellPowerItems()
    {
        var items = new List<DictionaryInfo.Item>(5);

	    foreach (var item in CoreBase.Game.Dictionary.Items)
	    {
	        if (item.Value.Type != ItemType.HeroSpellPower)
	        {
	            continue;
	        }

	        // An item qualifies when it has Store access or the user already holds it.
	        if (item.Value.AccessType != ItemAccessTypes.Store && !CoreBase.Game.User.Items.ContainsKey(item.Value.Id))
	        {
	            continue;
	        }

	        items.Add(item.Value);
	    }

		return items;
    }

    protected void ItemOnUseClick(BaseItem.UseItemData data)
    {
        // Money clicks return without setting Result, so only item use is handled here.
        if (data.Money)
        {
            return;
        }

        _item = data.Item;
        SoundManager.Instance.PlaySoundByName("apply_subject", string.Empty);
        CoreBase.Server.Item.UseItem(1, _item.Id, data.Count);
        BasePlugin.Waiting += WaitUseCommandHandler;
        data.Result = true;
    }

	void WaitUseCommandHandler (string v1, CommandWaitingType type, int error)
	{
	    // Started notifications are ignored; the first later notification logs the item, clears it
	    // and removes this handler.
	    if (type == CommandWaitingType.Started)
	    {
	        return;
	    }

	    if (_item != null)
	    {
	        CoreBase.Log(string.Format("Item used: '{0}'", _item.Name));
	    }

	    _item = null;
	    BasePlugin.Waiting -= WaitUseCommandHandler;
    }

    private void HeroSpellPowerChanged()
    {
        var data = CoreBase.Game.User.CurrentCity.Hero;
        var max = CoreBase.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaxHeroSpellPower].Value;
        // Compares against the common maximum constant rather than the hero's own SpellPowerMax.
        if (data.SpellPower >= max)
        {
            PanelManager.Back();
        }
    }
}
