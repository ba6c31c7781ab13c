/*
 * Shows a buyable resource that switches between a Use button when the user holds some and a
 * Buy-and-Use button with price when they hold none. UpdateUserData refreshes the base price and
 * count and then derives the buttons from Count. Competition changes refresh the marks bonus badge
 * through a subscription added in CreateControls and removed in Clean.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResourceItem : BuyableItem
{
 private readonly EZData.Property<bool> _privateBuyAndUseButtonVisibleProperty;

 private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty;

 private readonly EZData.Property<GameObject> _privateUseButtonGameObjectProperty;

 private readonly EZData.Property<string> _privateUseButtonTextProperty;

 private readonly EZData.Property<bool> _privateUseButtonVisibleProperty;

 public EZData.Property<bool> BuyAndUseButtonVisibleProperty
 {
  get
  {
   return this._privateBuyAndUseButtonVisibleProperty;
  }
 }

 public bool BuyAndUseButtonVisible
 {
  get
  {
   return this.BuyAndUseButtonVisibleProperty.GetValue();
  }
  set
  {
   this.BuyAndUseButtonVisibleProperty.SetValue(value);
  }
 }

 public EZData.Property<string> BuyAndUseButtonTextProperty
 {
  get
  {
   return this._privateBuyAndUseButtonTextProperty;
  }
 }

 public string BuyAndUseButtonText
 {
  get
  {
   return this.BuyAndUseButtonTextProperty.GetValue();
  }
  set
  {
   this.BuyAndUseButtonTextProperty.SetValue(value);
  }
 }

 public EZData.Property<GameObject> UseButtonGameObjectProperty
 {
  get
  {
   return this._privateUseButtonGameObjectProperty;
  }
 }

 public GameObject UseButtonGameObject
 {
  get
  {
   return this.UseButtonGameObjectProperty.GetValue();
  }
  set
  {
   this.UseButtonGameObjectProperty.SetValue(value);
  }
 }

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

 public ResourceItem(string prefabName = "GameItem") : base(prefabName)
 {
  this._privateBuyAndUseButtonVisibleProperty = new EZData.Property<bool>();
  this._privateBuyAndUseButtonTextProperty = new EZData.Property<string>();
  this._privateUseButtonGameObjectProperty = new EZData.Property<GameObject>();
  this._privateUseButtonTextProperty = new EZData.Property<string>();
  this._privateUseButtonVisibleProperty = new EZData.Property<bool>();
 }

 public override void Clean()
 {
  base.Clean();
  CoreBase.Game.CompetitionsManager.Changed -= new EmptyHandler(this.CompetitionsChangedHandler);
 }

 protected override void CreateControls()
 {
  base.CreateControls();
  CoreBase.Game.CompetitionsManager.Changed += new EmptyHandler(this.CompetitionsChangedHandler);
 }

 private void UpdateCompetitionBonus()
 {
  int currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionShopMarkBonus);
  this.CompetitionBonus = (TutorialManager.Instance.ForceTutorialFinished && this.Item != null && this.Item.Type == ItemType.Marks ? currentAndEqualBonusesValue > 0 : false);
  this.CompetitionBonusValue = string.Format("+{0}", Helper.FormatPercent(currentAndEqualBonusesValue.ToString()));
 }

 protected override void UpdateData()
 {
  base.UpdateData();
  // Overwritten on every data refresh, after the base update.
  this.State = 3;
  this.BuyAndUseButtonText = Language.Common.BuyAndApply;
  this.UseButtonText = Language.Common.Apply;
  // The badge applies only to items of type Marks, once the tutorial is forced finished and the
  // bonus is positive.
  this.UpdateCompetitionBonus();
 }

 protected override void UpdateUserData()
 {
  base.UpdateUserData();
  // Runs after the base update so it reads the freshly set Count.
  this.UpdateItemState();
 }

 /// <summary>
 /// Item must be set here, since AccessType and MultyApply are read without a null test.
 /// </summary>
 private void UpdateItemState()
 {
  // Holding any units shows only Use and hides the price.
  if (this.Count > 0)
  {
   this.UseButtonVisible = true;
   this.BuyAndUseButtonVisible = false;
   this.PriceVisible = false;
  }
  else
  {
   this.UseButtonVisible = false;
   // With nothing held, pack-only items hide both Buy-and-Use and the price, leaving no button.
   // For example, Count 0 on a pack-only item shows neither button.
   bool packOnly = this.Item.AccessType == ItemAccessTypes.PackOnly;
   this.BuyAndUseButtonVisible = !packOnly;
   this.PriceVisible = !packOnly;
  }
  // Bulk actions need multi-apply, at least one visible action button, and no active tutorial, so
  // the pack-only case above disables them.
  this.MassiveActionAvailable = (!this.Item.MultyApply || !this.UseButtonVisible && !this.BuyAndUseButtonVisible ? false : !TutorialManager.Instance.IsTutorialActive);
 }

 private void CompetitionsChangedHandler()
 {
  this.UpdateCompetitionBonus();
 }
}
