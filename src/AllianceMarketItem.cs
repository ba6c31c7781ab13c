/*
 * Shows an alliance market entry that can be bought with loyalty points in the market substate or
 * ordered with valour points in the catalog substate. The stored substate drives the price source,
 * the icon and which of the Buy and Order buttons is shown. Buy and Order never purchase directly;
 * both open AllianceMarketOrderPanel with the item. SetItem subscribes to the alliance manager's
 * item-change event and Clean unsubscribes from it, so every item that is set must later be
 * cleaned. A bonus block listing chest contents is created on first need and reused afterwards.
 */
using System;
using UnityEngine;

public class AllianceMarketItem : BuyableItem
{
 /// <summary>
 /// The code compares the substate with the literals 0 and 1 rather than these constants. 0 shows
 /// Buy and prices in LoyaltyPoints. Any other value prices in ValourPoints, and 1 also applies the
 /// alliance-role check in UpdateState.
 /// </summary>
 public const int MARKET_SUBSTATE = 0;

 public const int CATALOG_SUBSTATE = 1;

 protected ShopItemBonusBlock _bonusBlock;

 /// <summary>
 /// Set by the constructor and replaced only by UpdateState when it gets a non-negative argument.
 /// </summary>
 protected int _substate;

 private readonly EZData.Property<string> _privateOrderButtonTextProperty;

 private readonly EZData.Property<bool> _privateOrderButtonVisibleProperty;

 private readonly EZData.Property<string> _privateBuyButtonTextProperty;

 private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty;

 private readonly EZData.Property<string> _privateIconNameProperty;

 private readonly EZData.Property<bool> _privateOrderDisabledProperty;

 private readonly EZData.Property<bool> _privateInfinityIconVisibleProperty;

 public EZData.Property<string> OrderButtonTextProperty
 {
  get
  {
   return this._privateOrderButtonTextProperty;
  }
 }

 public string OrderButtonText
 {
  get
  {
   return this.OrderButtonTextProperty.GetValue();
  }
  set
  {
   this.OrderButtonTextProperty.SetValue(value);
  }
 }

 public EZData.Property<bool> OrderButtonVisibleProperty
 {
  get
  {
   return this._privateOrderButtonVisibleProperty;
  }
 }

 public bool OrderButtonVisible
 {
  get
  {
   return this.OrderButtonVisibleProperty.GetValue();
  }
  set
  {
   this.OrderButtonVisibleProperty.SetValue(value);
  }
 }

 public EZData.Property<string> BuyButtonTextProperty
 {
  get
  {
   return this._privateBuyButtonTextProperty;
  }
 }

 public string BuyButtonText
 {
  get
  {
   return this.BuyButtonTextProperty.GetValue();
  }
  set
  {
   this.BuyButtonTextProperty.SetValue(value);
  }
 }

 public EZData.Property<bool> BuyButtonVisibleProperty
 {
  get
  {
   return this._privateBuyButtonVisibleProperty;
  }
 }

 public bool BuyButtonVisible
 {
  get
  {
   return this.BuyButtonVisibleProperty.GetValue();
  }
  set
  {
   this.BuyButtonVisibleProperty.SetValue(value);
  }
 }

 public EZData.Property<string> IconNameProperty
 {
  get
  {
   return this._privateIconNameProperty;
  }
 }

 public string IconName
 {
  get
  {
   return this.IconNameProperty.GetValue();
  }
  set
  {
   this.IconNameProperty.SetValue(value);
  }
 }

 public EZData.Property<bool> OrderDisabledProperty
 {
  get
  {
   return this._privateOrderDisabledProperty;
  }
 }

 public bool OrderDisabled
 {
  get
  {
   return this.OrderDisabledProperty.GetValue();
  }
  set
  {
   this.OrderDisabledProperty.SetValue(value);
  }
 }

 public EZData.Property<bool> InfinityIconVisibleProperty
 {
  get
  {
   return this._privateInfinityIconVisibleProperty;
  }
 }

 public bool InfinityIconVisible
 {
  get
  {
   return this.InfinityIconVisibleProperty.GetValue();
  }
  set
  {
   this.InfinityIconVisibleProperty.SetValue(value);
  }
 }

 public override Point PreferableSize
 {
  get
  {
   int bonusHeight;
   // Height is 222 plus the visible bonus block's height minus 6, and width is always 768. For
   // example, a bonus block reporting Y = 100 gives 768 x 316, and a hidden or absent block gives
   // 768 x 222.
   if (this._bonusBlock != null && this._bonusBlock.Visible)
   {
    bonusHeight = this._bonusBlock.PreferableSize.Y - 6;
   }
   else
   {
    bonusHeight = 0;
   }
   return new Point(768, 222 + bonusHeight, 0);
  }
 }

 public AllianceMarketItem(int substate, string prefabName = "GameItem") : base(prefabName)
 {
  this._privateOrderButtonTextProperty = new EZData.Property<string>();
  this._privateOrderButtonVisibleProperty = new EZData.Property<bool>();
  this._privateBuyButtonTextProperty = new EZData.Property<string>();
  this._privateBuyButtonVisibleProperty = new EZData.Property<bool>();
  this._privateIconNameProperty = new EZData.Property<string>();
  this._privateOrderDisabledProperty = new EZData.Property<bool>();
  this._privateInfinityIconVisibleProperty = new EZData.Property<bool>();
  // Bonus images are passed this flag in UpdateData, so they are not requested automatically while
  // filling.
  this.AutoLoadImage = false;
  this._substate = substate;
 }

 /// <summary>
 /// Opens the order panel with subtype 1. It does not check money or run a validator, and any
 /// checks are left to the panel.
 /// </summary>
 public void Order()
 {
  SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
  PanelData panelData = new PanelData();
  panelData.Set("item", this.Item);
  panelData.Set("subtype", 1);
  PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketOrderPanel>(), panelData, -1f);
 }

 /// <summary>
 /// Replaces BuyableItem.Buy entirely, so the base money check, validator and server purchase call
 /// are skipped. The same panel opens with subtype 4.
 /// </summary>
 public override void Buy()
 {
  SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
  PanelData panelData = new PanelData();
  panelData.Set("item", this.Item);
  panelData.Set("subtype", 4);
  PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketOrderPanel>(), panelData, -1f);
 }

 protected override void RectChanged()
 {
 }

 protected override void CreateControls()
 {
  base.CreateControls();
  this.State = 4;
  this.PriceVisible = true;
  // Passing -1 keeps the substate given to the constructor and only applies its button and icon
  // state.
  this.UpdateState(-1);
 }

 protected override void UpdateData()
 {
  base.UpdateData();
  this.BuyButtonText = Language.Common.Buy;
  this.OrderButtonText = Language.Common.Procure;
  this.ItemCountTitile = Language.ClanStore_Dialog.InTheStore;
  // The labels above are set regardless, but the bonus block is only touched when Instance tests
  // true.
  if (!Instance)
  {
   return;
  }
  // A null Item counts as having no bonuses. In that case the method only hides an existing block
  // and never creates one.
  bool hasBonuses = (this.Item == null ? false : this.Item.ChestItems.Count > 0);
  if (!hasBonuses)
  {
   if (this._bonusBlock != null)
   {
    this._bonusBlock.Visible = false;
    return;
   }
  }
  else
  {
   // LockUpdate brackets the child additions and refill so they are applied as one change, and it
   // is released before returning.
   base.LockUpdate(true);
   if (this._bonusBlock != null)
   {
    this._bonusBlock.Visible = true;
   }
   else
   {
    // The spacing control and the bonus block are added together and only once, because the next
    // call finds _bonusBlock set and just shows it again.
    base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(220), -1);
    this._bonusBlock = IoCSetup.Resolve<ShopItemBonusBlock>(new object[0]);
    base.AddChild<ShopItemBonusBlock>(this._bonusBlock, -1);
   }
   this._bonusBlock.CleanChilds();
   this._bonusBlock.FillItems(this.Item.ChestItems, this.AutoLoadImage);
   base.LockUpdate(false);
   return;
  }
 }

 public void UpdateState(int substate = -1)
 {
  // Negative values, including the default -1, keep the current substate.
  if (substate >= 0)
  {
   this._substate = substate;
  }
  this.BuyButtonVisible = this._substate == 0;
  this.IconName = this.GetIconName();
  // In the catalog substate, a user whose alliance role is neither Admin nor Member gets no usable
  // Order button, and both buttons stay hidden.
  if (this._substate == 1 && CoreBase.Game.User.AllianceRole != Braredex.Vikings.Server.API.AllianceMemberRoleType.Admin && CoreBase.Game.User.AllianceRole != Braredex.Vikings.Server.API.AllianceMemberRoleType.Member)
  {
   this.OrderButtonVisible = false;
   this.OrderDisabled = true;
   return;
  }
  // Otherwise exactly one button shows. Substate 0 shows Buy and hides Order, and any other
  // substate hides Buy and shows Order.
  this.OrderButtonVisible = !this.BuyButtonVisible;
  this.OrderDisabled = false;
 }

 protected virtual string GetIconName()
 {
  return (this._substate == 0 ? "loyalnost" : "doblest");
 }

 public override void SetItem(DictionaryInfo.Item item)
 {
  base.SetItem(item);
  // Removes any earlier subscription first, so setting an item repeatedly keeps a single handler.
  CoreBase.Game.AllianceManager.AllianceItemsChanged -= new ParameterHandler<System.Collections.Generic.List<int>>(this.AllianceItemsChangedHandler);
  CoreBase.Game.AllianceManager.AllianceItemsChanged += new ParameterHandler<System.Collections.Generic.List<int>>(this.AllianceItemsChangedHandler);
 }

 public override void Clean()
 {
  base.Clean();
  CoreBase.Game.AllianceManager.AllianceItemsChanged -= new ParameterHandler<System.Collections.Generic.List<int>>(this.AllianceItemsChangedHandler);
 }

 /// <summary>
 /// Adapts the alliance event to the base handler, always treating the change as an update.
 /// </summary>
 private void AllianceItemsChangedHandler(System.Collections.Generic.List<int> v)
 {
  base.ItemsChangedHandler(UpdateTypes.Update, v);
 }

 protected override void UpdateUserData()
 {
  if (this.Item == null)
  {
   return;
  }
  // Does not call the base method, so the RealMoney price that BuyableItem would format is never
  // used here.
  this.Price = Helper.FormatNumberWithSeparator((this._substate == 0 ? (double)this.Item.LoyaltyPoints : (double)this.Item.ValourPoints), ",", false);
  // Resets the infinity state first so a stale value from an earlier item does not survive when
  // the user has no entry.
  this.InfinityIconVisible = false;
  this.CountNumberVisible = !this.InfinityIconVisible;
  if (CoreBase.Game.User.AllianceMarketItems.ContainsKey(this.Item.Id))
  {
   this.Count = CoreBase.Game.User.AllianceMarketItems[this.Item.Id].Count;
   // A negative stored count means unlimited. For example, a count of -1 shows the infinity icon
   // and hides the number, while 5 shows "5". An item missing from the user's entries shows 0.
   this.InfinityIconVisible = this.Count < 0;
  }
  else
  {
   this.Count = 0;
  }
  this.CountNumberVisible = !this.InfinityIconVisible;
  this.CountValue = Helper.FormatNumberWithSeparator((double)this.Count, ",", false);
 }

 /// <summary>
 /// Detaching from the parent is followed by Clean so the alliance event subscription does not
 /// outlive the control. Nothing happens when there is no parent.
 /// </summary>
 private void RemoveFromList()
 {
  if (this.Parent != null)
  {
   this.Parent.RemoveChild(this);
   this.Clean();
  }
 }
}
