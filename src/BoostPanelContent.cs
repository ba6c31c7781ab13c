/*
 * Lists the permanent boosts the user can buy or already has, plus a city skin entry, in a scroll
 * sorted with active boosts first and then by name. FillContent rebuilds _typeItems and the scroll
 * together, and AddBoostItem links each item's Repositioned event back to a re-sort. Boost change
 * events either refresh the listed items in place or rebuild everything while keeping the scroll
 * position.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class BoostPanelContent : VerticalDynamicContent
{
	/// <summary>
	/// Maps each shown boost type to its item. AddBoostItem uses Dictionary.Add, so a type may
	/// appear only once per fill; a second Add throws.
	/// </summary>
	protected Dictionary<BoostType, BoostItem> _typeItems = new Dictionary<BoostType, BoostItem>();
	protected Scroll _scroll;
	private IBoostPanelContentHelper _spacer;

	public BoostPanelContent(string prefabName = "EmptyControlWithBackground")
		: base(prefabName, 768) {
		this._layoutType = LayoutType.Vertical;
	}

	protected override void CreateControls() {
		base.CreateControls();
		this._spacer = IoCSetup.Resolve<IBoostPanelContentHelper>(new object[0]);
		this._scroll = new Scroll();
		this._scroll.DisableInvisibleItems = true;
		// The scroll reports items going in and out of view, and ItemVisibleChangedHandler
		// forwards that to each boost item.
		this._scroll.ItemVisibleChanged += new Parameter2Handler<DynamicControl, bool>(this.ItemVisibleChangedHandler);
		this._spacer.AddTopBorder((DynamicControl)this);
		this.AddChild(this._scroll, -1);
		this._spacer.AddBottomBorder((DynamicControl)this);
		this.FillContent();
		this._scroll.RestorePosition(string.Empty);
		CoreBase.Game.UserManager.BoostChanged += new UpdateHandler<List<BoostType>>(this.UserManagerOnBoostChanged);
	}

	public override void Clean() {
		if (this._scroll != null) {
			this._scroll.SavePosition(string.Empty);
		}
		this._scroll = null;
		base.Clean();
		CoreBase.Game.UserManager.BoostChanged -= new UpdateHandler<List<BoostType>>(this.UserManagerOnBoostChanged);
		this.CleanBoostItems();
	}

	private void UserManagerOnBoostChanged(UpdateTypes updateType, List<BoostType> boostType) {
		// Update events touch only the listed types that already have an item, and types with no
		// item are skipped. Any other event type rebuilds the whole list.
		if (updateType == UpdateTypes.Update) {
			for (int i = 0; i < boostType.Count; i++) {
				BoostItem boostItemByType = this.GetBoostItemByType(boostType[i]);
				if (boostItemByType != null) {
					boostItemByType.Update();
				}
			}
		}
		else if (this._scroll != null) {
			this._scroll.SavePosition(string.Empty);
			this._scroll.CleanChilds();
			this.FillContent();
			this._scroll.RestorePosition(string.Empty);
		}
	}

	protected void ItemOnRepositioned(BoostItem boostItem) {
		this.SortItems();
	}

	private void FillContent() {
		this._typeItems = new Dictionary<BoostType, BoostItem>();
		Array values = Enum.GetValues(typeof(BoostType));
		int index = 0;
		while (index < values.Length) {
			BoostType boostType = (BoostType)values.GetValue(index);
			if (boostType != BoostType.None) {
				BoostCategory boostCategory;
				// A type is kept only if it has a category, that category is Permanent, it has a
				// BoostTypes entry, and the user can buy it or has it active.
				if (CoreBase.Game.Dictionary.BoostCategories.TryGetValue(boostType, out boostCategory) && (CoreBase.Game.Dictionary.BoostTypes.ContainsKey(boostType) && boostCategory == BoostCategory.Permanent) && DataHelper.UserCanBuyItemOrHaveActiveBoost(boostType)) {
					BoostItem item = IoCSetup.Resolve<BoostItem>(new object[] { boostType});
					this.AddBoostItem(boostType, item);
				}
			}
			++index;
		}
		// The city skin entry is added outside the loop when the current city has a skin or the
		// user can buy or has that boost.
		if (CoreBase.Game.User.CurrentCity.BoostSkin != null || DataHelper.UserCanBuyItemOrHaveActiveBoost(BoostType.CitySkin)) {
			CityBoostItem boostItem = IoCSetup.Resolve<CityBoostItem>(new object[0]);
			this.AddBoostItem(BoostType.CitySkin, (BoostItem)boostItem);
		}
		this.SortItems();
	}

	protected virtual void AddBoostItem(BoostType boostType, BoostItem item) {
		this._typeItems.Add(boostType, item);
		item.Repositioned += new ParameterHandler<BoostItem>(this.ItemOnRepositioned);
		this._scroll.AddChild(item, -1);
	}

	private void CleanBoostItems() {
		using (Dictionary<BoostType, BoostItem>.ValueCollection.Enumerator enumerator = this._typeItems.Values.GetEnumerator()) {
			while (enumerator.MoveNext())
				enumerator.Current.Repositioned -= new ParameterHandler<BoostItem>(this.ItemOnRepositioned);
		}
		this._typeItems.Clear();
	}

	private BoostItem GetBoostItemByType(BoostType type) {
		BoostItem boostItem;
		this._typeItems.TryGetValue(type, out boostItem);
		return boostItem;
	}

	private void SortItems() {
		this._scroll.SortChilds((Comparison<DynamicControl>)((first, second) => {
			BoostItem boostItem1 = first as BoostItem;
			BoostItem boostItem2 = second as BoostItem;
			// Children that are not boost items compare as equal.
			if (boostItem1 == null || boostItem2 == null)
				return 0;
			if (boostItem1.IsActive == boostItem2.IsActive)
				return string.Compare(boostItem1.Name, boostItem2.Name, StringComparison.Ordinal);
			return boostItem1.IsActive ? -1 : 1;
		}));
	}

	private void ItemVisibleChangedHandler(DynamicControl control, bool visible) {
		BoostItem boostItem = control as BoostItem;
		if (boostItem == null)
			return;
		boostItem.SetContentVisible(visible);
	}
}
