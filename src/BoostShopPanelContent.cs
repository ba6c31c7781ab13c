/*
 * Shop view for one boost type. It shows a list of buyable boost items, or a city skin list when
 * the type is CitySkin, and only the matching list is visible. Clicking use on an item either buys
 * and uses it or just uses it through the server, then waits on the plugin's Waiting event. When
 * the server reports that the command ended, the content is refilled one frame later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;
using Scripts;

public class BoostShopPanelContent : VerticalDynamicContent
{
	private BoostsScroll _scroll;
	private CitySkinsScroll _skinScroll;
	private IBoostShopPanelContentHelper _helper;

	public BoostShopPanelContent(string prefab = "EmptyControlWithBackground")
		: base(prefab, 768)
	{
	}

	protected override void CreateControls() {
		base.CreateControls();
		this._helper = IoCSetup.Resolve<IBoostShopPanelContentHelper>(new object[0]);
		this._scroll = new BoostsScroll(new ParameterHandler<BaseItem.UseItemData>(this.ItemUseClickHandler));
		this._skinScroll = new CitySkinsScroll(new ParameterHandler<BaseItem.UseItemData>(this.ItemUseClickHandler));
		this._helper.AddTopBorder((DynamicControl)this);
		this.AddChild((DynamicControl)this._scroll, -1);
		this.AddChild((DynamicControl)this._skinScroll, -1);
		this._helper.AddBottomBorder((DynamicControl)this);
		this.FillContent();
	}

	private void FillContent() {
		CoreBase.LogVerbose("Boost shop: fill content: waiting={0}", new object[1] { (object)BuyableItem.WaitingForUse });
		// Skips refilling while the panel is cleaning, while a buyable item waits for use, or
		// before CreateControls has made the scrolls.
		if (this.IsPanelCleaning || BuyableItem.WaitingForUse || this._scroll == null)
			return;
		BoostType boostType = this.Data.Get<BoostType>("BoostType", BoostType.None);
		this._scroll.Visible = boostType != BoostType.CitySkin;
		this._skinScroll.Visible = boostType == BoostType.CitySkin;
		if (boostType == BoostType.CitySkin)
			this._skinScroll.UpdateItems();
		else
			this._scroll.UpdateItems(boostType);
	}

	private void ItemUseClickHandler(BaseItem.UseItemData data) {
		if (data.Money)
			this.ForceBuyAndUse(data.Item, data.Count);
		else
			this.ForceUse(data.Item, data.Count);
		data.Result = true;
	}

	private void ForceUse(DictionaryInfo.Item item, int count) {
		SoundManager.Instance.PlaySoundByName("acceleration", string.Empty);
		CoreBase.Server.Item.UseItem(1, item.Id, count);
		// Each call adds one subscription, and the handler removes one on the first notification
		// that is not None.
		Server.BasePlugin.Waiting += new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
	}

	private void ForceBuyAndUse(DictionaryInfo.Item item, int count) {
		SoundManager.Instance.PlaySoundByName("purchase", string.Empty);
		CoreBase.Server.Item.BuyAndUseItem(item.Id, 1, count);
		Server.BasePlugin.Waiting += new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
	}

	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error) {
		// None notifications keep the handler attached. The first other type detaches it, and only
		// End triggers a refill, so any other type ends the wait without refreshing.
		if (command == CommandWaitingType.None)
			return;
		Server.BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
		if (command != CommandWaitingType.End)
			return;
		// The refill is deferred by one frame instead of running inside the notification.
		Helper.Wait1Frame(new Action(this.FillContent));
	}
}

internal class BoostsScroll : CachedScroll<BuyableItem, DictionaryInfo.Item>
{
	private ActiveBoostItem _activeItem;
	private ParameterHandler<BaseItem.UseItemData> _useClickHandler;

	public BoostsScroll(ParameterHandler<BaseItem.UseItemData> useClickHandler) {
		this._useClickHandler = useClickHandler;
	}

	public void UpdateItems(BoostType boostType) {
		Data.BoostData boostData;
		// The active boost item sits at index 0 while the user has this boost. It is refreshed in
		// place if it already exists and removed once the boost is gone.
		if (CoreBase.Game.User.Boosts.TryGetValue(boostType, out boostData)) {
			if (this._activeItem != null) {
				this._activeItem.UpdateData();
			}
			else {
				this._activeItem = new ActiveBoostItem(boostType);
				this.AddChild((DynamicControl)this._activeItem, 0);
			}
		}
		else if (this._activeItem != null) {
			this.RemoveChild((DynamicControl)this._activeItem);
			this._activeItem.Clean();
			this._activeItem = null;
		}
		// The active item is handled before this check, so it still updates when no dictionary is
		// loaded.
		if (CoreBase.Game.Dictionary == null)
			return;
		ItemType boostItemType = DataHelper.BoostTypeToItemType(boostType);
		IEnumerable<DictionaryInfo.Item> source = Enumerable.Where<DictionaryInfo.Item>(Enumerable.Select<KeyValuePair<int, DictionaryInfo.Item>, DictionaryInfo.Item>((IEnumerable<KeyValuePair<int, DictionaryInfo.Item>>)CoreBase.Game.Dictionary.Items, (Func<KeyValuePair<int, DictionaryInfo.Item>, DictionaryInfo.Item>)(i => i.Value)), (Func<DictionaryInfo.Item, bool>)(i => {
			// Hidden items of the matching type are listed only when User.Items has their id.
			if (i.Type == boostItemType)
				return i.AccessType != ItemAccessTypes.Hidden || CoreBase.Game.User.Items.ContainsKey(i.Id);
			return false;
		}));
		this.UpdateItems(Enumerable.ToList<DictionaryInfo.Item>(source));
	}

	protected override BuyableItem FindItem(List<BuyableItem> toDelete, DictionaryInfo.Item data) {
		// Finds an existing item by comparing its Item to the dictionary entry with ==.
		return toDelete.Find((Predicate<BuyableItem>)(item => item.Item == data));
	}

	protected override void UpdateItem(BuyableItem item, DictionaryInfo.Item data) {
		item.SetItem(data);
	}

	protected override BuyableItem CreateItem(DictionaryInfo.Item data) {
		BuyableBoostItem buyableBoostItem = IoCSetup.Resolve<BuyableBoostItem>(new object[0]);
		buyableBoostItem.SetItem(data);
		// Every created item shares the handler passed in at construction, and CleanItem detaches
		// it again.
		buyableBoostItem.UseClick += this._useClickHandler;
		buyableBoostItem.State = ItemState.WithBuy;
		return (BuyableItem)buyableBoostItem;
	}

	protected override void CleanItem(BuyableItem item) {
		item.UseClick -= this._useClickHandler;
		item.Clean();
	}
}
