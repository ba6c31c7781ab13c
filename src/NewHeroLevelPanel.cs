/*
 * Level-up popup for the hero. Init sets idle texts, hides the panel and hides it again whenever
 * the game stops. Show(level) displays level+1, fills the reward lines from that level's
 * HeroLevels entry, loads the hero skin texture, and plays sounds and particles. OnClick steps
 * through levels one per click until the displayed level reaches the hero's real level, then hides
 * the popup. IntroShow is a reward-less variant for the opening cinematic, and in that mode clicks
 * are ignored. Hided releases the texture so the next show loads it again.
 */
using System;
using System.Collections.Generic;

public class NewHeroLevelPanel : Control
{
  /// <summary>
  /// Level currently displayed. Show stores its argument plus one, and OnClick passes it back to
  /// Show. Example: the hero is level 7 and Show(5) displays 6; a click gives 7 &gt; 6, so Show(6)
  /// displays 7; the next click gives 7 &gt; 7 false and the popup hides.
  /// </summary>
  protected int _level;
  /// <summary>
  /// Bundle path of the hero texture loaded for this panel. It is compared with the current skin
  /// icon to skip redundant loads, unloaded when it changes or when the panel hides, and null after
  /// Hided.
  /// </summary>
  protected string _heroPath;
  private readonly EZData.Property<string> _privateAchieveTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateNewLevelTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateLevelTextProperty = new EZData.Property<string>();
  /// <summary>
  /// The three reward flags are set together by Show, cleared by IntroShow, and OneRewardVisible
  /// and TwoRewardsVisible are cleared again by Hided.
  /// </summary>
  private readonly EZData.Property<bool> _privateOneRewardVisibleProperty = new EZData.Property<bool>();
  private readonly EZData.Property<bool> _privateTwoRewardsVisibleProperty = new EZData.Property<bool>();
  private readonly EZData.Property<bool> _privateRewardVisibleProperty = new EZData.Property<bool>();
  private readonly EZData.Property<string> _privateRewardQuantityProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateRewardQuantity2Property = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateRewardQuantity3Property = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateRewardNameProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateRewardName2Property = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateRewardName3Property = new EZData.Property<string>();
  private readonly EZData.Property<UnityEngine.Texture2D> _privateRewardImageProperty = new EZData.Property<UnityEngine.Texture2D>();
  private readonly EZData.Property<UnityEngine.Texture2D> _privateHeroImageProperty = new EZData.Property<UnityEngine.Texture2D>();
  /// <summary>
  /// Init, IntroShow and Show all set WideVisible true and HighVisible false; only OnClick's
  /// closing path clears both.
  /// </summary>
  private readonly EZData.Property<bool> _privateWideVisibleProperty = new EZData.Property<bool>();
  private readonly EZData.Property<bool> _privateHighVisibleProperty = new EZData.Property<bool>();
  /// <summary>
  /// Set only by IntroShow and cleared by Init and Show; while it is true, OnClick returns
  /// immediately.
  /// </summary>
  private readonly EZData.Property<bool> _privateIsIntroProperty = new EZData.Property<bool>();
  private readonly EZData.Property<UnityEngine.GameObject> _privateWideButtonProperty = new EZData.Property<UnityEngine.GameObject>();
  private readonly EZData.Property<UnityEngine.GameObject> _privateHighButtonProperty = new EZData.Property<UnityEngine.GameObject>();
  private readonly EZData.Property<string> _privateRewardsTitleTextProperty = new EZData.Property<string>();

  public EZData.Property<string> AchieveTextProperty
  {
    get
    {
      return this._privateAchieveTextProperty;
    }
  }

  public string AchieveText
  {
    get
    {
      return this.AchieveTextProperty.GetValue();
    }
    set
    {
      this.AchieveTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> NewLevelTextProperty
  {
    get
    {
      return this._privateNewLevelTextProperty;
    }
  }

  public string NewLevelText
  {
    get
    {
      return this.NewLevelTextProperty.GetValue();
    }
    set
    {
      this.NewLevelTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> ButtonTextProperty
  {
    get
    {
      return this._privateButtonTextProperty;
    }
  }

  public string ButtonText
  {
    get
    {
      return this.ButtonTextProperty.GetValue();
    }
    set
    {
      this.ButtonTextProperty.SetValue(value);
    }
  }

  public EZData.Property<string> LevelTextProperty
  {
    get
    {
      return this._privateLevelTextProperty;
    }
  }

  public string LevelText
  {
    get
    {
      return this.LevelTextProperty.GetValue();
    }
    set
    {
      this.LevelTextProperty.SetValue(value);
    }
  }

  public EZData.Property<bool> OneRewardVisibleProperty
  {
    get
    {
      return this._privateOneRewardVisibleProperty;
    }
  }

  public bool OneRewardVisible
  {
    get
    {
      return this.OneRewardVisibleProperty.GetValue();
    }
    set
    {
      this.OneRewardVisibleProperty.SetValue(value);
    }
  }

  public EZData.Property<bool> TwoRewardsVisibleProperty
  {
    get
    {
      return this._privateTwoRewardsVisibleProperty;
    }
  }

  public bool TwoRewardsVisible
  {
    get
    {
      return this.TwoRewardsVisibleProperty.GetValue();
    }
    set
    {
      this.TwoRewardsVisibleProperty.SetValue(value);
    }
  }

  public EZData.Property<bool> RewardVisibleProperty
  {
    get
    {
      return this._privateRewardVisibleProperty;
    }
  }

  public bool RewardVisible
  {
    get
    {
      return this.RewardVisibleProperty.GetValue();
    }
    set
    {
      this.RewardVisibleProperty.SetValue(value);
    }
  }

  public EZData.Property<string> RewardQuantityProperty
  {
    get
    {
      return this._privateRewardQuantityProperty;
    }
  }

  public string RewardQuantity
  {
    get
    {
      return this.RewardQuantityProperty.GetValue();
    }
    set
    {
      this.RewardQuantityProperty.SetValue(value);
    }
  }

  public EZData.Property<string> RewardQuantity2Property
  {
    get
    {
      return this._privateRewardQuantity2Property;
    }
  }

  public string RewardQuantity2
  {
    get
    {
      return this.RewardQuantity2Property.GetValue();
    }
    set
    {
      this.RewardQuantity2Property.SetValue(value);
    }
  }

  public EZData.Property<string> RewardQuantity3Property
  {
    get
    {
      return this._privateRewardQuantity3Property;
    }
  }

  public string RewardQuantity3
  {
    get
    {
      return this.RewardQuantity3Property.GetValue();
    }
    set
    {
      this.RewardQuantity3Property.SetValue(value);
    }
  }

  public EZData.Property<string> RewardNameProperty
  {
    get
    {
      return this._privateRewardNameProperty;
    }
  }

  public string RewardName
  {
    get
    {
      return this.RewardNameProperty.GetValue();
    }
    set
    {
      this.RewardNameProperty.SetValue(value);
    }
  }

  public EZData.Property<string> RewardName2Property
  {
    get
    {
      return this._privateRewardName2Property;
    }
  }

  public string RewardName2
  {
    get
    {
      return this.RewardName2Property.GetValue();
    }
    set
    {
      this.RewardName2Property.SetValue(value);
    }
  }

  public EZData.Property<string> RewardName3Property
  {
    get
    {
      return this._privateRewardName3Property;
    }
  }

  public string RewardName3
  {
    get
    {
      return this.RewardName3Property.GetValue();
    }
    set
    {
      this.RewardName3Property.SetValue(value);
    }
  }

  public EZData.Property<UnityEngine.Texture2D> RewardImageProperty
  {
    get
    {
      return this._privateRewardImageProperty;
    }
  }

  public UnityEngine.Texture2D RewardImage
  {
    get
    {
      return this.RewardImageProperty.GetValue();
    }
    set
    {
      this.RewardImageProperty.SetValue(value);
    }
  }

  public EZData.Property<UnityEngine.Texture2D> HeroImageProperty
  {
    get
    {
      return this._privateHeroImageProperty;
    }
  }

  public UnityEngine.Texture2D HeroImage
  {
    get
    {
      return this.HeroImageProperty.GetValue();
    }
    set
    {
      this.HeroImageProperty.SetValue(value);
    }
  }

  public EZData.Property<bool> WideVisibleProperty
  {
    get
    {
      return this._privateWideVisibleProperty;
    }
  }

  public bool WideVisible
  {
    get
    {
      return this.WideVisibleProperty.GetValue();
    }
    set
    {
      this.WideVisibleProperty.SetValue(value);
    }
  }

  public EZData.Property<bool> HighVisibleProperty
  {
    get
    {
      return this._privateHighVisibleProperty;
    }
  }

  public bool HighVisible
  {
    get
    {
      return this.HighVisibleProperty.GetValue();
    }
    set
    {
      this.HighVisibleProperty.SetValue(value);
    }
  }

  public EZData.Property<bool> IsIntroProperty
  {
    get
    {
      return this._privateIsIntroProperty;
    }
  }

  public bool IsIntro
  {
    get
    {
      return this.IsIntroProperty.GetValue();
    }
    set
    {
      this.IsIntroProperty.SetValue(value);
    }
  }

  public EZData.Property<UnityEngine.GameObject> WideButtonProperty
  {
    get
    {
      return this._privateWideButtonProperty;
    }
  }

  public UnityEngine.GameObject WideButton
  {
    get
    {
      return this.WideButtonProperty.GetValue();
    }
    set
    {
      this.WideButtonProperty.SetValue(value);
    }
  }

  public EZData.Property<UnityEngine.GameObject> HighButtonProperty
  {
    get
    {
      return this._privateHighButtonProperty;
    }
  }

  public UnityEngine.GameObject HighButton
  {
    get
    {
      return this.HighButtonProperty.GetValue();
    }
    set
    {
      this.HighButtonProperty.SetValue(value);
    }
  }

  public EZData.Property<string> RewardsTitleTextProperty
  {
    get
    {
      return this._privateRewardsTitleTextProperty;
    }
  }

  public string RewardsTitleText
  {
    get
    {
      return this.RewardsTitleTextProperty.GetValue();
    }
    set
    {
      this.RewardsTitleTextProperty.SetValue(value);
    }
  }

  /// <summary>
  /// Resets the panel to a hidden, non-intro state. The GameStopped subscription makes the popup
  /// close whenever the game stops.
  /// </summary>
  public override void Init()
  {
    this.AchieveText = Language.GettingLevel_Dialog.YourHeroGot;
    this.NewLevelText = Language.GettingLevel_Dialog.LevelN;
    this.IsIntro = false;
    this.HighVisible = false;
    this.WideVisible = true;
    this.Visible = false;
    CoreBase.Game.GameStopped += new EmptyHandler(this.GameStoppedHandler);
  }

  /// <summary>
  /// Clears every reward flag and text, so only the victory caption, the button and the hero image
  /// remain.
  /// </summary>
  public void IntroShow(Action callback)
  {
    this.IsIntro = true;
    this.AchieveText = string.Empty;
    this.NewLevelText = Language.OpeningCinematic.Victory;
    this.OneRewardVisible = false;
    this.TwoRewardsVisible = false;
    this.RewardVisible = false;
    this.RewardsTitleText = string.Empty;
    int width = UnityEngine.Screen.width;
    int height = UnityEngine.Screen.height;
    float num = (float) width / (float) height;
    this.HighVisible = false;
    this.WideVisible = true;
    this.ButtonText = Language.Common.Take;
    // Skin icon variant 0 of the current city's hero is the image both show paths use.
    Data.HeroData currentHero = CoreBase.Game.User.CurrentCity.Hero;
    string heroSkinIcon = DataHelper.GetHeroSkinIcon(currentHero, 0);
    // The texture is reloaded only when the skin path differs, and the previous asset is unloaded
    // first. The callback assigns HeroImage later, so the old texture stays visible until the load
    // completes.
    if (this._heroPath != heroSkinIcon)
    {
      Bundles.Textures.UnloadAsset(this._heroPath, UnloadType.NormalSkipUnload);
      this._heroPath = heroSkinIcon;
      Bundles.Textures.Load(new LoadWaiter<UnityEngine.Texture2D>() { Preload = false, sender = (IDynamicControl) this, Callback = (Action<UnityEngine.Texture2D>) (texture => this.HeroImage = texture) }, this._heroPath, false, (byte) 1);
    }
    SoundManager.Instance.PlaySoundByName("level_up", string.Empty);
    this.Visible = true;
  }

  /// <summary>
  /// The level argument is the level before the one shown; OnClick relies on this when it passes
  /// _level back in.
  /// </summary>
  public virtual void Show(int level)
  {
    this.IsIntro = false;
    int width = UnityEngine.Screen.width;
    int height = UnityEngine.Screen.height;
    float num = (float) width / (float) height;
    CoreBase.Log("Screen=" + (object) num);
    this.HighVisible = false;
    this.WideVisible = true;
    this.OneRewardVisible = true;
    this.TwoRewardsVisible = true;
    // The pre-increment must come before SetRewardsQuantities, which indexes HeroLevels by _level.
    this._level = ++level;
    this.AchieveText = Language.GettingLevel_Dialog.YourHeroGot;
    this.ButtonText = Language.Common.Take;
    this.LevelText = this._level.ToString();
    this.NewLevelText = string.Format(Veltelix.NewHeroLevelPanelConst.NewLevelText, (object) this._level);
    this.RewardVisible = true;
    // This is virtual, so a subclass can change the reward numbers while keeping the rest of Show.
    this.SetRewardsQuantities();
    this.RewardName = Language.GettingLevel_Dialog.PointsOfSkills;
    this.RewardName2 = Language.Common.Gold;
    this.RewardName3 = Language.Common.Power;
    this.RewardsTitleText = Language.GettingLevel_Dialog.Reward.ToUpper();
    Data.HeroData currentHero = CoreBase.Game.User.CurrentCity.Hero;
    string heroSkinIcon = DataHelper.GetHeroSkinIcon(currentHero, 0);
    if (this._heroPath != heroSkinIcon)
    {
      Bundles.Textures.UnloadAsset(this._heroPath, UnloadType.NormalSkipUnload);
      this._heroPath = heroSkinIcon;
      Bundles.Textures.Load(new LoadWaiter<UnityEngine.Texture2D>() { Preload = false, sender = (IDynamicControl) this, Callback = (Action<UnityEngine.Texture2D>) (texture => this.HeroImage = texture) }, this._heroPath, false, (byte) 1);
    }
    SoundManager.Instance.PlaySoundByName("level_up", string.Empty);
    this.Visible = true;
    // GameObject.Find only locates active objects, so the particle and sound hooks are set up
    // after Visible is turned on.
    this.SetupParticlesSpeed();
    // A trophy sound plays 40 frames after the popup appears, independent of the tween-based
    // sounds below.
    Helper.WaitFrame(40, (Action) (() => SoundManager.Instance.PlaySoundByName("trophy", string.Empty)));
    // Each reward tween plays the trophy sound again when its alpha animation finishes.
    this.PlaySoundAfterEnd("content/Rewards/Rewards/Reward_L");
    this.PlaySoundAfterEnd("content/Rewards/Rewards/Reward");
  }

  protected virtual void SetRewardsQuantities()
  {
    // NGUI colour tags wrap Points and PointsMonstr, with a separately coloured slash between
    // them; each [-] closes the preceding colour. If the formatter returns 3 and 1, the text is
    // "[5fcdf1]3[-][5fcdf1]/[-][8fca66]1[-]".
    this.RewardQuantity = "[5fcdf1]" + Helper.FormatAwardValueWithSeparator(CoreBase.Game.Dictionary.HeroLevels[this._level].Points) + "[-][5fcdf1]/[-][8fca66]" + Helper.FormatAwardValueWithSeparator(CoreBase.Game.Dictionary.HeroLevels[this._level].PointsMonstr) + "[-]";
    this.RewardQuantity2 = Helper.FormatAwardValueWithSeparator(CoreBase.Game.Dictionary.HeroLevels[this._level].Money);
    this.RewardQuantity3 = Helper.FormatAwardValueWithSeparator(CoreBase.Game.Dictionary.HeroLevels[this._level].Power);
  }

  /// <summary>
  /// A missing object is silently skipped. The onFinished list is replaced rather than appended to,
  /// so repeated Show calls leave one sound callback rather than a growing list.
  /// </summary>
  protected void PlaySoundAfterEnd(string value)
  {
    UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find(value);
    if ((UnityEngine.Object) gameObject == (UnityEngine.Object) null)
      return;
    gameObject.GetComponent<TweenAlpha>().onFinished = new List<EventDelegate>()
    {
      new EventDelegate(new EventDelegate.Callback(this.PlaySound))
    };
  }

  private void PlaySound()
  {
    SoundManager.Instance.PlaySoundByName("trophy", string.Empty);
  }

  /// <summary>
  /// Clearing _heroPath guarantees that the next Show or IntroShow sees a differing path and
  /// reloads the hero texture.
  /// </summary>
  protected override void Hided()
  {
    base.Hided();
    this.TwoRewardsVisible = false;
    this.OneRewardVisible = false;
    Bundles.Textures.UnloadAsset(this._heroPath, UnloadType.NormalSkipUnload);
    this._heroPath = (string) null;
  }

  /// <summary>
  /// Each click either re-shows the popup for the next level or closes it.
  /// </summary>
  public void OnClick()
  {
    if (this.IsIntro)
      return;
    SoundManager.Instance.PlaySoundByName("pick_up_award", false, string.Empty);
    if (CoreBase.Game.User.CurrentCity.Hero.Level > this._level)
    {
      this.Show(this._level);
    }
    else
    {
      // The close goes through the global Ngui.gui.NewHeroLevel instance rather than this, and
      // clears both layout flags along with visibility.
      Ngui.gui.NewHeroLevel.Visible = false;
      Ngui.gui.NewHeroLevel.HighVisible = false;
      Ngui.gui.NewHeroLevel.WideVisible = false;
      // Back is taken only when the hero's level equals the number of HeroLevels entries and
      // HeroXpItemsPanel is the active panel. Example: with 50 entries and the hero at level 50,
      // that panel is left.
      if (CoreBase.Game.User.CurrentCity.Hero.Level != CoreBase.Game.Dictionary.HeroLevels.Count || !(PanelManager.Instance.ActivePanel is HeroXpItemsPanel))
        return;
      PanelManager.Back();
    }
  }

  /// <summary>
  /// Runs every particle system under "content/Rewards", including inactive ones because of the
  /// true argument, at double speed. Nothing happens if the object is not found.
  /// </summary>
  protected void SetupParticlesSpeed()
  {
    UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("content/Rewards");
    if ((UnityEngine.Object) gameObject == (UnityEngine.Object) null)
      return;
    UnityEngine.ParticleSystem[] componentsInChildren = gameObject.GetComponentsInChildren<UnityEngine.ParticleSystem>(true);
    for (int index = 0; index < componentsInChildren.Length; ++index)
      componentsInChildren[index].playbackSpeed = 2f;
  }

  private void GameStoppedHandler()
  {
    this.Visible = false;
  }
}
