/*
 * Base control for purchasable items: single purchase, buy-and-use, and the bulk variants of both,
 * each optionally run through ActionValidator before acting. Single buy goes Buy → BuyValidated →
 * money check → server BuyItem. Buy-and-use goes BuyAndUse → BuyAndUseValided → dialogs or
 * ForceBuyAndUse. ForceBuyAndUse sets the static WaitingForUse flag and listens to
 * Server.BasePlugin.Waiting until the server command finishes. Because the flag is static, one
 * pending buy-and-use blocks every BuyableItem instance until it clears. Bulk actions open a panel
 * through ShowMassivePanel, whose callback performs the server call for the chosen count.
 */
using System;

public class BuyableItem : BaseItem
{
 private readonly EZData.Property<bool> _privateControlsDisabledProperty;

 private readonly EZData.Property<string> _privatePriceProperty;

 private readonly EZData.Property<bool> _privatePriceVisibleProperty;

 public EZData.Property<bool> ControlsDisabledProperty
 {
  get
  {
   return this._privateControlsDisabledProperty;
  }
 }

 public bool ControlsDisabled
 {
  get
  {
   return this.ControlsDisabledProperty.GetValue();
  }
  set
  {
   this.ControlsDisabledProperty.SetValue(value);
  }
 }

 public EZData.Property<string> PriceProperty
 {
  get
  {
   return this._privatePriceProperty;
  }
 }

 public string Price
 {
  get
  {
   return this.PriceProperty.GetValue();
  }
  set
  {
   this.PriceProperty.SetValue(value);
  }
 }

 public EZData.Property<bool> PriceVisibleProperty
 {
  get
  {
   return this._privatePriceVisibleProperty;
  }
 }

 public bool PriceVisible
 {
  get
  {
   return this.PriceVisibleProperty.GetValue();
  }
  set
  {
   this.PriceVisibleProperty.SetValue(value);
  }
 }

 /// <summary>
 /// Shared across all instances. It is set only by ForceBuyAndUse and cleared when the waited
 /// command ends or fails.
 /// </summary>
 public static bool WaitingForUse { get; private set; }

 public BuyableItem(string prefabName = "GameItem") : base(prefabName)
 {
  this._privateControlsDisabledProperty = new EZData.Property<bool>();
  this._privatePriceProperty = new EZData.Property<string>();
  this._privatePriceVisibleProperty = new EZData.Property<bool>();
 }

 public virtual void Buy()
 {
  // Nothing happens while the panel is being torn down or the server is busy with another command.
  if (this.IsPanelCleaning || Server.BasePlugin.IsWaitCommand)
  {
   return;
  }
  if (this.ActionValidator != null)
  {
   // Validation may answer later, so BuyValidated repeats the teardown and busy checks before
   // acting.
   this.ActionValidator.ValidateBuy(this.Item, new ParameterHandler<bool>(this.BuyValidated));
   return;
  }
  this.BuyValidated(true);
 }

 private void BuyValidated(bool result)
 {
  if (!result || this.IsPanelCleaning || Server.BasePlugin.IsWaitCommand)
  {
   return;
  }
  // With insufficient funds, the billing trigger is recorded with the item id as its only
  // parameter and the not-enough-money dialog opens. For example, Money 50 against RealMoney 80
  // opens the dialog and sends nothing to the server.
  if (CoreBase.Game.User.Money < this.Item.RealMoney)
  {
   Braredex.Vikings.Server.API.TriggerType triggerType = Braredex.Vikings.Server.API.TriggerType.ShopBuy;
   string[] triggerParams = new string[] { string.Empty };
   triggerParams[0] = this.Item.Id.ToString();
   BillingStatistics.SetTriggerType(triggerType, triggerParams);
   PanelManager.OpenNotEnoughtMoneyDialog(null, null, this.Item.RealMoney);
   return;
  }
  SoundManager.Instance.PlaySoundByName("purchase", string.Empty);
  // Requests exactly one unit.
  CoreBase.Server.Item.BuyItem(this.Item.Id, true, 1);
 }

 public virtual void MassiveBuy(object sender)
 {
  if (this.ActionValidator != null)
  {
   // The validator path runs the same money check inside its callback, so both paths reach the
   // panel only after validation succeeds and the money check passes.
   this.ActionValidator.ValidateBuy(this.Item, (bool b) => {
                                                if (!b || !this.CheckUserMoney())
                                                {
                                                 return;
                                                }
                                                this.ShowMassivePanel(sender, this.Item.Id, MassiveActionConst.Mode.Buy, new UnityEngine.Events.UnityAction<BaseItem.UseItemData>(this.MassiveBuyHandler));
                                               });
   return;
  }
  if (!this.CheckUserMoney())
  {
   return;
  }
  this.ShowMassivePanel(sender, this.Item.Id, MassiveActionConst.Mode.Buy, new UnityEngine.Events.UnityAction<BaseItem.UseItemData>(this.MassiveBuyHandler));
 }

 public virtual void MassiveBuyAndUse(object sender)
 {
  // Built once so the boost-reactivation check can be handed the same panel-opening action that
  // the normal path runs.
  System.Action showMassivePanelAction = () => this.ShowMassivePanel(sender, this.Item.Id, MassiveActionConst.Mode.BuyAndUse, new UnityEngine.Events.UnityAction<BaseItem.UseItemData>(this.MassiveBuyAndUseHandler));
  if (this.ActionValidator != null)
  {
   this.ActionValidator.ValidateBuyAndUse(this.Item, (bool b) => {
                                               // Checks short-circuit in order: validator result,
                                               // money, boost reactivation, then points for a set.
                                               // The panel opens only if all four pass.
                                               if (!b || !this.CheckUserMoney() || !this.CheckBoostReactivate(this.Item, showMassivePanelAction) || !this.CheckPointsForSet())
                                               {
                                                return;
                                               }
                                               showMassivePanelAction();
                                              });
   return;
  }
  if (!this.CheckUserMoney() || !this.CheckBoostReactivate(this.Item, showMassivePanelAction) || !this.CheckPointsForSet())
  {
   return;
  }
  showMassivePanelAction();
 }

 private void MassiveBuyHandler(BaseItem.UseItemData data)
 {
  // A chosen count of zero or less sends nothing.
  if (data.Count > 0)
  {
   SoundManager.Instance.PlaySoundByName("purchase", string.Empty);
   CoreBase.Server.Item.BuyItem(data.Item.Id, true, data.Count);
  }
 }

 private void MassiveBuyAndUseHandler(BaseItem.UseItemData data)
 {
  // Stops on a non-positive count or when FireUseClick returns true. Otherwise all units are
  // bought and used in the current city in one request.
  if (data.Count <= 0 || this.FireUseClick(data.Money, data.Count))
  {
   return;
  }
  SoundManager.Instance.PlaySoundByName("purchase", string.Empty);
  CoreBase.Server.Item.BuyAndUseItem(data.Item.Id, CoreBase.Game.User.CurrentCityId, data.Count);
 }

 public void BuyAndUse()
 {
  if (this.IsPanelCleaning || Server.BasePlugin.IsWaitCommand)
  {
   return;
  }
  // A buy-and-use already waiting on the server, from any item, makes further requests no-ops.
  if (BuyableItem.WaitingForUse)
  {
   return;
  }
  if (this.ActionValidator != null)
  {
   this.ActionValidator.ValidateBuyAndUse(this.Item, new ParameterHandler<bool>(this.BuyAndUseValided));
   return;
  }
  this.BuyAndUseValided(true);
 }

 protected virtual void BuyAndUseValided(bool result)
 {
  if (!result || this.IsPanelCleaning || Server.BasePlugin.IsWaitCommand)
  {
   return;
  }
  if (BuyableItem.WaitingForUse)
  {
   return;
  }
  if (CoreBase.Game.User.Money < this.Item.RealMoney)
  {
   Braredex.Vikings.Server.API.TriggerType triggerType = Braredex.Vikings.Server.API.TriggerType.ShopBuyAndUse;
   string[] triggerParams = new string[] { string.Empty };
   triggerParams[0] = this.Item.Id.ToString();
   BillingStatistics.SetTriggerType(triggerType, triggerParams);
   PanelManager.OpenNotEnoughtMoneyDialog(null, null, this.Item.RealMoney);
   return;
  }
  // When a boost must be reactivated, the confirm dialog gets ForceBuyAndUse, which skips every
  // check above.
  if (DataHelper.HasToReActiveBoost(this.Item))
  {
   PanelManager.ShowActivateBoostDialog(this.Item, DataHelper.ItemTypeToBoostType(this.Item.Type), new System.Action(this.ForceBuyAndUse));
   SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
   return;
  }
  // A city skin purchase while the current city already has a different skin active asks for
  // confirmation first. A matching skin id, or no active skin, falls through.
  if (this.Item.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.CitySkin && CoreBase.Game.User.CurrentCity.BoostSkin != null && CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id != this.Item.Value)
  {
   PanelManager.ShowHasAlreadyActivatedBoostDialog(this.Item, new System.Action(this.ForceBuyAndUse));
   SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
   return;
  }
  // A true result from FireUseClick ends the flow before any purchase.
  if (this.FireUseClick(true, 1))
  {
   return;
  }
  SoundManager.Instance.PlaySoundByName("purchase", string.Empty);
  this.ForceBuyAndUse();
 }

 public void ForceBuyAndUse()
 {
  if (this.Item == null)
  {
   return;
  }
  // The flag and the subscription are set before the request is sent, so the Waiting handler is
  // already attached when the server reports the command.
  BuyableItem.WaitingForUse = true;
  Server.BasePlugin.Waiting += new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
  CoreBase.Server.Item.BuyAndUseItem(this.Item.Id, CoreBase.Game.User.CurrentCityId, 1);
 }

 protected override void UpdateUserData()
 {
  base.UpdateUserData();
  if (this.Item != null)
  {
   this.Price = Helper.FormatNumberWithSeparator(this.Item.RealMoney, ",", false);
  }
 }

 /// <summary>
 /// Runs once per subscription because it removes itself first. Any result other than End releases
 /// the shared flag without using the item, and End switches to waiting for the use command.
 /// </summary>
 private void WaitBuyCommandHandler(string message, CommandWaitingType command, int error)
 {
  Server.BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.WaitBuyCommandHandler);
  if (command != CommandWaitingType.End)
  {
   BuyableItem.WaitingForUse = false;
   return;
  }
  Server.BasePlugin.Waiting += new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
  this.Use();
 }

 private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
 {
  CoreBase.LogVerbose("Buyable item: wait use command: msg={0}, cmd={1}", new object[] { message, command });
  // Start notifications are ignored so the handler stays attached until the command finishes.
  if (command == CommandWaitingType.Start)
  {
   return;
  }
  // Any non-Start result releases the lock and detaches, but only End refreshes user data, so a
  // failed command leaves the displayed values unchanged.
  BuyableItem.WaitingForUse = false;
  Server.BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
  if (command != CommandWaitingType.End)
  {
   return;
  }
  this.UpdateUserData();
 }
}
