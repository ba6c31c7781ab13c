/*
 * Shows an owned inventory item with a Use button or a warning that it cannot be used from the
 * store. It also shows a bonus block listing chest contents or city-skin boosts, and a competition
 * bonus badge for marks. CreateControls subscribes to competition changes and Clean unsubscribes,
 * so the two must be paired. Item-change notifications are filtered to this item's id, and a
 * removal cleans the control.
 */
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class InventoryItem : BaseItem
{
 protected ShopItemBonusBlock _bonusBlock;

 protected VBorderSpacingControl Spacing;

 private readonly EZData.Property<string> _privateUseButtonTextProperty;

 private readonly EZData.Property<bool> _privateUseButtonVisibleProperty;

 private readonly EZData.Property<bool> _privateUseWarningVisibleProperty;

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

 public EZData.Property<bool> UseWarningVisibleProperty
 {
  get
  {
   return this._privateUseWarningVisibleProperty;
  }
 }

 public bool UseWarningVisible
 {
  get
  {
   return this.UseWarningVisibleProperty.GetValue();
  }
  set
  {
   this.UseWarningVisibleProperty.SetValue(value);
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
    // While the inner content is inactive, the widget's own size is reported instead of the fixed
    // layout.
    return new Point(this.UIWidget.width, this.UIWidget.height, 0);
   }
   int bonusHeight = (this._bonusBlock == null || !this._bonusBlock.Visible ? 0 : this._bonusBlock.PreferableSize.Y);
   // Width 768, height 228 plus a visible bonus block's height. For example, a block of height 120
   // gives 348.
   return new Point(768, 228 + bonusHeight, 0);
  }
 }

 public InventoryItem(string prefabName = "GameItem") : base(prefabName)
 {
  this._privateUseButtonTextProperty = new EZData.Property<string>();
  this._privateUseButtonVisibleProperty = new EZData.Property<bool>();
  this._privateUseWarningVisibleProperty = new EZData.Property<bool>();
 }

 public override void Clean()
 {
  base.Clean();
  CoreBase.Game.CompetitionsManager.Changed -= new EmptyHandler(this.CompetitionsChangedHandler);
 }

 protected override void CreateControls()
 {
  // Set before base.CreateControls runs, so bonus images are left to the LoadImage override.
  this.AutoLoadImage = false;
  base.CreateControls();
  this.State = 2;
  CoreBase.Game.CompetitionsManager.Changed += new EmptyHandler(this.CompetitionsChangedHandler);
 }

 protected virtual void SetTopSize()
 {
  if (this.Spacing == null)
  {
   this.Spacing = base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(220), -1);
  }
 }

 protected override void UpdateData()
 {
  base.UpdateData();
  if (this.Item == null)
  {
   // With no item, none of the labels or bonus state below are updated.
   return;
  }
  this.UseButtonText = Language.Common.Apply;
  this.UseFromStore = Language.Items_Store_Dialog.YouCantUseFromStore;
  this.UseButtonVisible = this.Item.IsUseShop;
  this.UseWarningVisible = !this.Item.IsUseShop;
  // Bulk use needs an item that allows multiple application, a visible Use button and no active
  // tutorial.
  this.MassiveActionAvailable = (!this.Item.MultyApply || !this.UseButtonVisible ? false : !TutorialManager.Instance.IsTutorialActive);
  if (!Instance)
  {
   return;
  }
  // City skins always get a bonus block even without chest items, because their boosts are listed
  // instead.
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
   // The spacing control is added only when a bonus block is first needed and is kept afterwards.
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
    DictionaryInfo.CityBoostSkin cityBoostSkin = null;
    // If the skin id is unknown, the block stays visible but empty, since it was already cleared
    // above.
    if (CoreBase.Game.Dictionary.CitySkins.TryGetValue(this.Item.Value, out cityBoostSkin))
    {
     System.Collections.Generic.Dictionary<int, double> boosts = cityBoostSkin.Boosts;
     this._bonusBlock.FillBoosts(boosts, this.AutoLoadImage);
    }
   }
  }
  // Runs only after the bonus section, so it is skipped whenever the earlier returns are taken.
  this.UpdateCompetitionBonus();
 }

 protected override void ItemsChangedHandler(UpdateTypes type, System.Collections.Generic.List<int> list)
 {
  // Notifications that do not mention this item's id are ignored.
  if (this.Item == null || !list.Contains(this.Item.Id))
  {
   return;
  }
  base.ItemsChangedHandler(type, list);
  if (type == UpdateTypes.Remove)
  {
   this.Clean();
  }
 }

 public override void LoadImage()
 {
  base.LoadImage();
  // Bonus images load only for a visible block, matching AutoLoadImage being off during filling.
  if (this.Item == null || this._bonusBlock == null || !this._bonusBlock.Visible)
  {
   return;
  }
  this._bonusBlock.LoadImage();
 }

 private void UpdateCompetitionBonus()
 {
  int currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionShopMarkBonus);
  // The badge shows only after the tutorial is forced finished, for items of type Marks, with a
  // positive bonus. The text is updated in every case, for example "+" followed by the formatted
  // percent of 10.
  this.CompetitionBonus = (TutorialManager.Instance.ForceTutorialFinished && this.Item != null && this.Item.Type == ItemType.Marks ? currentAndEqualBonusesValue > 0 : false);
  this.CompetitionBonusValue = string.Format("+{0}", Helper.FormatPercent(currentAndEqualBonusesValue.ToString()));
 }

 private void CompetitionsChangedHandler()
 {
  this.UpdateCompetitionBonus();
 }
}
