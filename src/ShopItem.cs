/*
 * Shows a shop listing with Buy and Use buttons, a price, and a bonus block for chest contents or
 * city-skin boosts. CreateControls fixes the state, applies default visibility through the
 * overridable InitVisibility, and subscribes to competition changes, which Clean removes.
 * UpdateData rebuilds labels and the bonus block, while UpdateUserData only refreshes Use
 * visibility and spacing after counts change.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ShopItem : BuyableItem
{
 protected ShopItemBonusBlock _bonusBlock;

 protected VBorderSpacingControl _spacing;

 private readonly EZData.Property<string> _privateUseButtonTextProperty;

 private readonly EZData.Property<bool> _privateUseButtonVisibleProperty;

 private readonly EZData.Property<string> _privateBuyButtonTextProperty;

 private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty;

 public EZData.Property<string> UseButtonTextProperty
 {
  get
  {
   return this._privateUseButtonTextProperty;
  }
 }

 public string UseButtonText
 {
  get
  {
   return this.UseButtonTextProperty.GetValue();
  }
  set
  {
   this.UseButtonTextProperty.SetValue(value);
  }
 }

 public EZData.Property<bool> UseButtonVisibleProperty
 {
  get
  {
   return this._privateUseButtonVisibleProperty;
  }
 }

 public bool UseButtonVisible
 {
  get
  {
   return this.UseButtonVisibleProperty.GetValue();
  }
  set
  {
   this.UseButtonVisibleProperty.SetValue(value);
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

 public override Transform ContentTransform
 {
  get
  {
   return this.InnerContent.transform;
  }
 }

 public override Point PreferableSize
 {
  get
  {
   if (!this.InnerContent.activeInHierarchy)
   {
    // While inner content is inactive, the widget's own size is used.
    return new Point(this.UIWidget.width, this.UIWidget.height, 0);
   }
   int bonusHeight = (this._bonusBlock == null || !this._bonusBlock.Visible ? 0 : this._bonusBlock.PreferableSize.Y);
   // Width 768, height 231 plus a visible bonus block's height. For example, a block of height 100
   // gives 331.
   return new Point(768, 231 + bonusHeight, 0);
  }
 }

 public ShopItem(string prefabName = "GameItem") : base(prefabName)
 {
  this._privateUseButtonTextProperty = new EZData.Property<string>();
  this._privateUseButtonVisibleProperty = new EZData.Property<bool>();
  this._privateBuyButtonTextProperty = new EZData.Property<string>();
  this._privateBuyButtonVisibleProperty = new EZData.Property<bool>();
 }

 public override void LoadImage()
 {
  base.LoadImage();
  if (this.Item == null || this._bonusBlock == null || !this._bonusBlock.Visible)
  {
   return;
  }
  this._bonusBlock.LoadImage();
 }

 public override void Clean()
 {
  base.Clean();
  CoreBase.Game.CompetitionsManager.Changed -= new EmptyHandler(this.CompetitionsChangedHandler);
 }

 protected override void CreateControls()
 {
  // Set before base.CreateControls, so bonus images are loaded by the LoadImage override instead
  // of during filling.
  this.AutoLoadImage = false;
  base.CreateControls();
  this.State = 1;
  // Subclasses can override InitVisibility to change which controls start visible.
  this.InitVisibility();
  CoreBase.Game.CompetitionsManager.Changed += new EmptyHandler(this.CompetitionsChangedHandler);
 }

 protected virtual void SetTopSize()
 {
  // Added once. Both UpdateData and UpdateUserData call this, and later calls do nothing.
  if (this._spacing == null)
  {
   this._spacing = new VBorderSpacingControl(220);
   base.AddChild<VBorderSpacingControl>(this._spacing, -1);
  }
 }

 protected override void UpdateData()
 {
  base.UpdateData();
  // Use appears only for shop-usable items the user already holds.
  this.UseButtonVisible = (this.Item == null || !this.Item.IsUseShop ? false : this.Count > 0);
  if (this.Item != null)
  {
   // Unlike InventoryItem, bulk availability here does not depend on the Use button being visible.
   this.MassiveActionAvailable = (!this.Item.MultyApply ? false : !TutorialManager.Instance.IsTutorialActive);
  }
  this.BuyButtonText = Language.Common.Buy;
  this.UseButtonText = Language.Common.Apply;
  // Labels are set regardless, but the bonus block is only touched when Instance tests true.
  if (!Instance)
  {
   return;
  }
  // City skins get a block even without chest items, because their boosts are listed instead.
  bool hasBonuses = (this.Item == null ? false : this.Item.ChestItems.Count > 0 || this.Item.Type == ItemType.CitySkin);
  if (!hasBonuses)
  {
   if (this._bonusBlock != null)
   {
    this._bonusBlock.Visible = false;
   }
  }
  else
  {
   this.SetTopSize();
   if (this._bonusBlock != null)
   {
    this._bonusBlock.Visible = true;
   }
   else
   {
    this._bonusBlock = IoCSetup.Resolve<ShopItemBonusBlock>(new object[0]);
    base.AddChild<ShopItemBonusBlock>(this._bonusBlock, -1);
   }
   this._bonusBlock.CleanChilds();
   if (this.Item.Type != ItemType.CitySkin)
   {
    this._bonusBlock.FillItems(this.Item.ChestItems, this.AutoLoadImage);
   }
   else
   {
    // Looked up directly by Item.Value, so the skin entry must exist in the dictionary data.
    System.Collections.Generic.Dictionary<int, double> boosts = CoreBase.Game.Dictionary.CitySkins[this.Item.Value].Boosts;
    this._bonusBlock.FillBoosts(boosts, this.AutoLoadImage);
   }
  }
  this.UpdateCompetitionBonus();
 }

 protected override void UpdateUserData()
 {
  base.UpdateUserData();
  // Recomputed here because Count can change without a full data refresh.
  this.UseButtonVisible = this.Item != null && this.Item.IsUseShop && this.Count > 0;
  bool hasBonuses = (this.Item == null ? false : this.Item.ChestItems.Count > 0 || this.Item.Type == ItemType.CitySkin);
  // Ensures the spacing exists for bonus items even if UpdateData has not yet created the block.
  if (hasBonuses)
  {
   this.SetTopSize();
  }
 }

 protected virtual void InitVisibility()
 {
  this.BuyButtonVisible = true;
  this.PriceVisible = true;
 }

 private void UpdateCompetitionBonus()
 {
  int currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionShopMarkBonus);
  // The badge shows only after the tutorial is forced finished, for items of type Marks, with a
  // positive bonus. The value text is refreshed either way.
  this.CompetitionBonus = (TutorialManager.Instance.ForceTutorialFinished && this.Item != null && this.Item.Type == ItemType.Marks ? currentAndEqualBonusesValue > 0 : false);
  this.CompetitionBonusValue = string.Format("+{0}", Helper.FormatPercent(currentAndEqualBonusesValue.ToString()));
 }

 private void CompetitionsChangedHandler()
 {
  this.UpdateCompetitionBonus();
 }
}
