/*
 * Dialog shown when the hero lacks spell power for an attack. NotEnoughPowerPanel stacks a
 * caption, a modal background with spacers, and NotEnoughPowerBlock. The block computes the power
 * needed for the location and decides whether the hero's maximum can ever hold it. If it can, the
 * block shows the missing amount and the restore time every frame and on each power change. It
 * closes the dialog once enough power exists. The Store button leaves the dialog and opens
 * spell-power items.
 */
using System;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

internal class NotEnoughPowerBlock : DynamicControl
{
  private CompetitionMonsterData _monsterData;
  private bool _multiHit;
  private WorldLocationData _locationData;
  private readonly EZData.Property<string> _privateErrorText1Property = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateErrorText2Property = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateEnergyCountProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateShopTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateShopBtnTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateCloseUpBtnTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<bool> _privateMaxSpellPowerLessProperty = new EZData.Property<bool>();

  public NotEnoughPowerBlock()
    : base("Monsters/NotEnoughEnergyControl")
  {
  }

  public EZData.Property<string> ErrorText1Property
  {
    get
    {
      return this._privateErrorText1Property;
    }
  }

  public string ErrorText1
  {
    get
    {
      return this.ErrorText1Property.GetValue();
    }
    set
    {
      this.ErrorText1Property.SetValue(value);
    }
  }

  public EZData.Property<string> ErrorText2Property
  {
    get
    {
      return this._privateErrorText2Property;
    }
  }

  public string ErrorText2
  {
    get
    {
      return this.ErrorText2Property.GetValue();
    }
    set
    {
      this.ErrorText2Property.SetValue(value);
    }
  }

  public EZData.Property<string> EnergyCountProperty
  {
    get
    {
      return this._privateEnergyCountProperty;
    }
  }

  public string EnergyCount
  {
    get
    {
      return this.EnergyCountProperty.GetValue();
    }
    set
    {
      this.EnergyCountProperty.SetValue(value);
    }
  }

  public EZData.Property<string> TimeTextProperty
  {
    get
    {
      return this._privateTimeTextProperty;
    }
  }

  public string TimeText
  {
    get
    {
      return this.TimeTextProperty.GetValue();
    }
    set
    {
      this.TimeTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> ShopTextProperty
  {
    get
    {
      return this._privateShopTextProperty;
    }
  }

  public string ShopText
  {
    get
    {
      return this.ShopTextProperty.GetValue();
    }
    set
    {
      this.ShopTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> ShopBtnTextProperty
  {
    get
    {
      return this._privateShopBtnTextProperty;
    }
  }

  public string ShopBtnText
  {
    get
    {
      return this.ShopBtnTextProperty.GetValue();
    }
    set
    {
      this.ShopBtnTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> CloseUpBtnTextProperty
  {
    get
    {
      return this._privateCloseUpBtnTextProperty;
    }
  }

  public string CloseUpBtnText
  {
    get
    {
      return this.CloseUpBtnTextProperty.GetValue();
    }
    set
    {
      this.CloseUpBtnTextProperty.SetValue(value);
    }
  }

  public EZData.Property<bool> MaxSpellPowerLessProperty
  {
    get
    {
      return this._privateMaxSpellPowerLessProperty;
    }
  }

  public bool MaxSpellPowerLess
  {
    get
    {
      return this.MaxSpellPowerLessProperty.GetValue();
    }
    set
    {
      this.MaxSpellPowerLessProperty.SetValue(value);
    }
  }

  public void ShopClick()
  {
    PanelManager.Back();
    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    PanelManager.ShowHeroSpellPowerItems();
  }

  public void CloseClick()
  {
    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    PanelManager.Back();
  }

  /// <summary>
  /// Removes the handler subscribed in CreateControls before base cleanup, so the destroyed block
  /// stops receiving power changes.
  /// </summary>
  public override void Clean()
  {
    CoreBase.Game.HeroManager.HeroSpellPowerChanged -= new EmptyHandler(this.HeroSpellPowerChangedHandler);
    base.Clean();
  }

  /// <summary>
  /// The MaxSpellPowerLess flag is passed to the size controller before the base size is computed,
  /// so the two message variants can lay out at different sizes.
  /// </summary>
  public override Point PreferableSize
  {
    get
    {
      this._preferableSizeController.SetParameter("MaxSpellPowerLess", (object) this.MaxSpellPowerLess);
      Point preferableSize = base.PreferableSize;
      return preferableSize;
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this._locationData = this.Data.Get<WorldLocationData>("locationData");
    this._monsterData = CoreBase.Game.CompetitionsManager.GetMonsterInformation(this._locationData.Data.MonsterId, this._locationData.Data.MonsterTimeId);
    this._multiHit = this.Data.Get<bool>("multiHit");
    // Example: 30 power per hit with multiHit needs 60. A SpellPowerMax of 50 sets this flag,
    // because waiting for regeneration can never reach 60 and the countdown is not needed.
    this.MaxSpellPowerLess = this.NeedSpellPower > CoreBase.Game.User.CurrentCity.Hero.SpellPowerMax;
    this.ErrorText1 = this.MaxSpellPowerLess ? Language.Message.YouMustAddHeroEnergy : Language.InvadersReport_Dialog.NeedMoreEnergyForAttack;
    this.ErrorText2 = Language.InvadersReport_Dialog.EnergyRestoreIn;
    // Fills the count and time once before subscribing. The handler calls UpdateTime regardless of
    // MaxSpellPowerLess, while FrameUpdate skips it.
    this.HeroSpellPowerChangedHandler();
    CoreBase.Game.HeroManager.HeroSpellPowerChanged += new EmptyHandler(this.HeroSpellPowerChangedHandler);
    this.ShopText = this.MaxSpellPowerLess ? Language.Message.YouCanPurchaseHeroEnergy : Language.InvadersReport_Dialog.BuyEnergyInStore;
    this.ShopBtnText = Language.Common.Store;
    this.CloseUpBtnText = Language.Common.Close;
  }

  protected override void FrameUpdate()
  {
    base.FrameUpdate();
    if (this.MaxSpellPowerLess)
      return;
    this.UpdateTime();
  }

  private void UpdateTime()
  {
    // Example: 60 needed and 42.3 current gives val 17.7. EnergyCount shows 18 after rounding up,
    // and the restore time is requested for 17.7.
    float val = (float) this.NeedSpellPower - CoreBase.Game.User.CurrentCity.Hero.SpellPowerFloat;
    this.EnergyCount = Helper.FormatNumberWithSeparator(Math.Ceiling((double) val), ",", false);
    this.TimeText = Helper.SecondsToString(CoreBase.Game.User.CurrentCity.Hero.GetRestoreTimeFromCurrEnergy(val), " ");
    // When val reaches zero or below, the block closes Parent.Parent. In NotEnoughPowerPanel this
    // is block → ModalBackground → panel, so the whole dialog closes.
    if ((double) val > 0.0 || this.Parent == null || this.Parent.Parent == null)
      return;
    PanelManager.Close((DynamicPanel) (object) this.Parent.Parent);
  }

  private int NeedSpellPower
  {
    get
    {
      // A multi-hit attack doubles the per-hit power the location requires.
      return DataHelper.GetHeroPowerPerHit(this._locationData) * (this._multiHit ? 2 : 1);
    }
  }

  private void HeroSpellPowerChangedHandler()
  {
    this.UpdateTime();
  }
}

internal class NotEnoughPowerPanel : CompactDialog
{
  public NotEnoughPowerPanel()
    : base("EmptyDialogWithShading")
  {
  }

  /// <summary>
  /// Virtual so a subclass can change the top spacer, which has a height of 17 here.
  /// </summary>
  protected virtual void AddTopBorder(DynamicControl bg)
  {
    this.AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17), -1));
  }

  /// <summary>
  /// Virtual so a subclass can change the bottom spacer, which has a height of 20 here.
  /// </summary>
  protected virtual void AddBottomBorder(DynamicControl bg)
  {
    this.AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20), -1));
  }

  /// <summary>
  /// Builds the layout top to bottom: caption, then the background holding the top spacer, the
  /// block and the bottom spacer. Each piece is registered with AddCompactControl.
  /// </summary>
  protected override void CreateControls()
  {
    base.CreateControls();
    this.AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.InvadersReport_Dialog.NotEnoughEnergy, (string) null, DialogTitulColor.Black), -1));
    ModalBackground control = this.AddChild<ModalBackground>(new ModalBackground(), -1);
    this.AddTopBorder((DynamicControl) control);
    this.AddCompactControl(control.AddChild<NotEnoughPowerBlock>(new NotEnoughPowerBlock(), -1));
    this.AddBottomBorder((DynamicControl) control);
  }
}
