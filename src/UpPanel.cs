/*
 * Drives the top HUD panel of the outdoor map through bindable Property<T> values that the UI
 * reads. Init resets the flags, starts a once-per-second loop on Game and subscribes handlers to
 * hero, user, VIP, view and panel events; each handler recomputes the Property values it affects.
 * The panel state (city, world, kingdoms, alliance city) and the fullscreen flags are recomputed
 * by UpdateState and ViewChangedHandler whenever the view or the panel stack changes. In map
 * views, UpdateOutdoorPosition attaches to KingdomView_v2 events to show the current position and
 * a distance arrow to the home city, faded in and out by coroutines run on PanelManager.Instance.
 * Subclasses must supply IsHomeVisible and may override the distance and sound hooks.
 */
using System.Collections;
using Data;
using EZData;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using static Language;

public abstract class UpPanel : OutdoorMapControl
{
    /// <summary>
    /// These are the values that UpdateState writes to State. CITY_STATE is also the default set in
    /// Init and the fallback used whenever a panel covers the scene.
    /// </summary>
    public const int CITY_STATE = 0;

    public const int WORLD_STATE = 1;

    public const int KINGDOMS_STATE = 2;

    public const int ALLIANCE_CITY_STATE = 3;

    /// <summary>
    /// This is the current fullscreen flag. TurnFullscreenOnOff toggles it, and Init,
    /// ViewChangedHandler and UpdateState(true) in World or Kingdoms reset it to false. It is read
    /// by the buy and bank guards and by the control panel position checks.
    /// </summary>
    private bool _isFullScreen;

    /// <summary>
    /// Each private Property&lt;T&gt; backs a public pair: an XProperty getter that hands out the
    /// Property object for binding, and an X accessor that reads and writes through GetValue and
    /// SetValue.
    /// </summary>
    private readonly Property<string> _privateRatingTextProperty = new Property<string>();

    private readonly Property<int> _privateStateProperty = new Property<int>();

    private readonly Property<bool> _privateKingdomsViewResPanelEnableProperty = new Property<bool>();

    /// <summary>
    /// This flag gates UpdateVipStatusTime. A VIP change that arrives while a user exists sets it
    /// true, and a game stop clears it, so the per-second loop writes no VIP values until a new
    /// change arrives.
    /// </summary>
    private bool _initVip;

    private readonly Property<bool> _privateDistanceVisibleProperty = new Property<bool>();

    private readonly Property<string> _privateDistanceLabelProperty = new Property<string>();

    private readonly Property<GameObject> _privateDistanceGameObjectProperty = new Property<GameObject>();

    /// <summary>
    /// This holds the path of the avatar texture that is currently loaded. InitHeroBlock compares
    /// against it so the texture is unloaded and reloaded only when the hero skin icon path
    /// changes.
    /// </summary>
    private string _lastHeroPath;

    private readonly Property<bool> _privateIsEnergyFullProperty = new Property<bool>();

    private readonly Property<bool> _privateFullStateVisibleProperty = new Property<bool>();

    private readonly Property<int> _privateCityWorldCloseButtonVisibilityProperty = new Property<int>();

    private readonly Property<GameObject> _privateUpPanelMovableProperty = new Property<GameObject>();

    private readonly Property<GameObject> _privateBottomPanelMovableProperty = new Property<GameObject>();

    private readonly Property<GameObject> _privateTweenPositionStartProperty = new Property<GameObject>();

    private readonly Property<Texture2D> _privateHeroAvatarProperty = new Property<Texture2D>();

    private readonly Property<string> _privatePlayerVipStatusTypeProperty = new Property<string>();

    private readonly Property<string> _privatePlayerVipStatusTimeLeftProperty = new Property<string>();

    private readonly Property<int> _privatePlayerVipStatusBackgroundProperty = new Property<int>();

    private readonly Property<int> _privatePlayerVipStatusProperty = new Property<int>();

    private readonly Property<string> _privatePlayerRatingValueProperty = new Property<string>();

    private readonly Property<string> _privatePlayerLevelValueProperty = new Property<string>();

    private readonly Property<string> _privateCurrentPositionProperty = new Property<string>();

    private readonly Property<string> _privatePlayerRatingTextProperty = new Property<string>();

    private readonly Property<string> _privateCurrentKingdomNameProperty = new Property<string>();

    private readonly Property<float> _privateExpSliderValueProperty = new Property<float>();

    private readonly Property<string> _privatePlayerNameProperty = new Property<string>();

    private readonly Property<string> _privateExpTextProperty = new Property<string>();

    private readonly Property<bool> _privateLocationProperty = new Property<bool>();

    private readonly Property<bool> _privateOutdoorSmallPanelVisibleProperty = new Property<bool>();

    private readonly Property<bool> _privateFullscreenIsOnProperty = new Property<bool>();

    private readonly Property<string> _privateKingdomsMapCaptionProperty = new Property<string>();

    private readonly Property<Vector3> _privateControlPanelPositionProperty = new Property<Vector3>();

    private readonly Property<Vector3> _privateKingdomsControlPanelPositionProperty = new Property<Vector3>();

    private readonly Property<bool> _privateKingdomViewHomeKingdomProperty = new Property<bool>();

    private readonly Property<string> _privatePlayerEnergyValueProperty = new Property<string>();

    private readonly Property<float> _privateEnergySliderValueProperty = new Property<float>();

    private readonly Property<string> _privateAllianceCityPowerProperty = new Property<string>();

    /// <summary>
    /// This remembers the user's fullscreen request. When it is set and the last panel closes,
    /// PanelClosedHandler turns fullscreen back on.
    /// </summary>
    private bool _fullscreenBtnClicked;

    public bool FullscreenBtnClicked
    {
        get
        {
            return _fullscreenBtnClicked;
        }
    }

    public Property<string> RatingTextProperty
    {
        get
        {
            return _privateRatingTextProperty;
        }
    }

    public string RatingText
    {
        get
        {
            return RatingTextProperty.GetValue();
        }

        set
        {
            RatingTextProperty.SetValue(value);
        }
    }

    public Property<int> StateProperty
    {
        get
        {
            return _privateStateProperty;
        }
    }

    public int State
    {
        get
        {
            return StateProperty.GetValue();
        }

        set
        {
            StateProperty.SetValue(value);
        }
    }

    public Property<bool> KingdomsViewResPanelEnableProperty
    {
        get
        {
            return _privateKingdomsViewResPanelEnableProperty;
        }
    }

    public bool KingdomsViewResPanelEnable
    {
        get
        {
            return KingdomsViewResPanelEnableProperty.GetValue();
        }

        set
        {
            KingdomsViewResPanelEnableProperty.SetValue(value);
        }
    }

    public Property<bool> DistanceVisibleProperty
    {
        get
        {
            return _privateDistanceVisibleProperty;
        }
    }

    /// <summary>
    /// The new modifier hides an inherited member of the same name. Code that holds this object as
    /// OutdoorMapControl reaches the base member, not this Property-backed one. The same applies to
    /// DistanceLabel, DistanceGameObject and the three movable/tween GameObject members.
    /// </summary>
    public new bool DistanceVisible
    {
        get
        {
            return DistanceVisibleProperty.GetValue();
        }

        set
        {
            DistanceVisibleProperty.SetValue(value);
        }
    }

    public Property<string> DistanceLabelProperty
    {
        get
        {
            return _privateDistanceLabelProperty;
        }
    }

    public new string DistanceLabel
    {
        get
        {
            return DistanceLabelProperty.GetValue();
        }

        set
        {
            DistanceLabelProperty.SetValue(value);
        }
    }

    public Property<GameObject> DistanceGameObjectProperty
    {
        get
        {
            return _privateDistanceGameObjectProperty;
        }
    }

    public new GameObject DistanceGameObject
    {
        get
        {
            return DistanceGameObjectProperty.GetValue();
        }

        set
        {
            DistanceGameObjectProperty.SetValue(value);
        }
    }

    public Property<bool> IsEnergyFullProperty
    {
        get
        {
            return _privateIsEnergyFullProperty;
        }
    }

    public bool IsEnergyFull
    {
        get
        {
            return IsEnergyFullProperty.GetValue();
        }

        set
        {
            IsEnergyFullProperty.SetValue(value);
        }
    }

    public Property<bool> FullStateVisibleProperty
    {
        get
        {
            return _privateFullStateVisibleProperty;
        }
    }

    public bool FullStateVisible
    {
        get
        {
            return FullStateVisibleProperty.GetValue();
        }

        set
        {
            FullStateVisibleProperty.SetValue(value);
        }
    }

    public Property<int> CityWorldCloseButtonVisibilityProperty
    {
        get
        {
            return _privateCityWorldCloseButtonVisibilityProperty;
        }
    }

    /// <summary>
    /// ViewChangedHandler sets this to 1 in the City view and to 2 in the World and Kingdoms views.
    /// The AllianceCity view leaves it unchanged.
    /// </summary>
    public int CityWorldCloseButtonVisibility
    {
        get
        {
            return CityWorldCloseButtonVisibilityProperty.GetValue();
        }

        set
        {
            CityWorldCloseButtonVisibilityProperty.SetValue(value);
        }
    }

    public Property<GameObject> UpPanelMovableProperty
    {
        get
        {
            return _privateUpPanelMovableProperty;
        }
    }

    public new GameObject UpPanelMovable
    {
        get
        {
            return UpPanelMovableProperty.GetValue();
        }

        set
        {
            UpPanelMovableProperty.SetValue(value);
        }
    }

    public Property<GameObject> BottomPanelMovableProperty
    {
        get
        {
            return _privateBottomPanelMovableProperty;
        }
    }

    public new GameObject BottomPanelMovable
    {
        get
        {
            return BottomPanelMovableProperty.GetValue();
        }

        set
        {
            BottomPanelMovableProperty.SetValue(value);
        }
    }

    public Property<GameObject> TweenPositionStartProperty
    {
        get
        {
            return _privateTweenPositionStartProperty;
        }
    }

    public new GameObject TweenPositionStart
    {
        get
        {
            return TweenPositionStartProperty.GetValue();
        }

        set
        {
            TweenPositionStartProperty.SetValue(value);
        }
    }

    public Property<Texture2D> HeroAvatarProperty
    {
        get
        {
            return _privateHeroAvatarProperty;
        }
    }

    public Texture2D HeroAvatar
    {
        get
        {
            return HeroAvatarProperty.GetValue();
        }

        set
        {
            HeroAvatarProperty.SetValue(value);
        }
    }

    public Property<string> PlayerVipStatusTypeProperty
    {
        get
        {
            return _privatePlayerVipStatusTypeProperty;
        }
    }

    public string PlayerVipStatusType
    {
        get
        {
            return PlayerVipStatusTypeProperty.GetValue();
        }

        set
        {
            PlayerVipStatusTypeProperty.SetValue(value);
        }
    }

    public Property<string> PlayerVipStatusTimeLeftProperty
    {
        get
        {
            return _privatePlayerVipStatusTimeLeftProperty;
        }
    }

    public string PlayerVipStatusTimeLeft
    {
        get
        {
            return PlayerVipStatusTimeLeftProperty.GetValue();
        }

        set
        {
            PlayerVipStatusTimeLeftProperty.SetValue(value);
        }
    }

    public Property<int> PlayerVipStatusBackgroundProperty
    {
        get
        {
            return _privatePlayerVipStatusBackgroundProperty;
        }
    }

    public int PlayerVipStatusBackground
    {
        get
        {
            return PlayerVipStatusBackgroundProperty.GetValue();
        }

        set
        {
            PlayerVipStatusBackgroundProperty.SetValue(value);
        }
    }

    public Property<int> PlayerVipStatusProperty
    {
        get
        {
            return _privatePlayerVipStatusProperty;
        }
    }

    public int PlayerVipStatus
    {
        get
        {
            return PlayerVipStatusProperty.GetValue();
        }

        set
        {
            PlayerVipStatusProperty.SetValue(value);
        }
    }

    public Property<string> PlayerRatingValueProperty
    {
        get
        {
            return _privatePlayerRatingValueProperty;
        }
    }

    public string PlayerRatingValue
    {
        get
        {
            return PlayerRatingValueProperty.GetValue();
        }

        set
        {
            PlayerRatingValueProperty.SetValue(value);
        }
    }

    public Property<string> PlayerLevelValueProperty
    {
        get
        {
            return _privatePlayerLevelValueProperty;
        }
    }

    public string PlayerLevelValue
    {
        get
        {
            return PlayerLevelValueProperty.GetValue();
        }

        set
        {
            PlayerLevelValueProperty.SetValue(value);
        }
    }

    public Property<string> CurrentPositionProperty
    {
        get
        {
            return _privateCurrentPositionProperty;
        }
    }

    public string CurrentPosition
    {
        get
        {
            return CurrentPositionProperty.GetValue();
        }

        set
        {
            CurrentPositionProperty.SetValue(value);
        }
    }

    public Property<string> PlayerRatingTextProperty
    {
        get
        {
            return _privatePlayerRatingTextProperty;
        }
    }

    public string PlayerRatingText
    {
        get
        {
            return PlayerRatingTextProperty.GetValue();
        }

        set
        {
            PlayerRatingTextProperty.SetValue(value);
        }
    }

    public Property<string> CurrentKingdomNameProperty
    {
        get
        {
            return _privateCurrentKingdomNameProperty;
        }
    }

    public string CurrentKingdomName
    {
        get
        {
            return CurrentKingdomNameProperty.GetValue();
        }

        set
        {
            CurrentKingdomNameProperty.SetValue(value);
        }
    }

    public Property<float> ExpSliderValueProperty
    {
        get
        {
            return _privateExpSliderValueProperty;
        }
    }

    public float ExpSliderValue
    {
        get
        {
            return ExpSliderValueProperty.GetValue();
        }

        set
        {
            ExpSliderValueProperty.SetValue(value);
        }
    }

    public Property<string> PlayerNameProperty
    {
        get
        {
            return _privatePlayerNameProperty;
        }
    }

    public string PlayerName
    {
        get
        {
            return PlayerNameProperty.GetValue();
        }

        set
        {
            PlayerNameProperty.SetValue(value);
        }
    }

    public Property<string> ExpTextProperty
    {
        get
        {
            return _privateExpTextProperty;
        }
    }

    public string ExpText
    {
        get
        {
            return ExpTextProperty.GetValue();
        }

        set
        {
            ExpTextProperty.SetValue(value);
        }
    }

    public Property<bool> LocationProperty
    {
        get
        {
            return _privateLocationProperty;
        }
    }

    public bool Location
    {
        get
        {
            return LocationProperty.GetValue();
        }

        set
        {
            LocationProperty.SetValue(value);
        }
    }

    public Property<bool> OutdoorSmallPanelVisibleProperty
    {
        get
        {
            return _privateOutdoorSmallPanelVisibleProperty;
        }
    }

    public bool OutdoorSmallPanelVisible
    {
        get
        {
            return OutdoorSmallPanelVisibleProperty.GetValue();
        }

        set
        {
            OutdoorSmallPanelVisibleProperty.SetValue(value);
        }
    }

    public Property<bool> FullscreenIsOnProperty
    {
        get
        {
            return _privateFullscreenIsOnProperty;
        }
    }

    public bool FullscreenIsOn
    {
        get
        {
            return FullscreenIsOnProperty.GetValue();
        }

        set
        {
            FullscreenIsOnProperty.SetValue(value);
        }
    }

    public Property<string> KingdomsMapCaptionProperty
    {
        get
        {
            return _privateKingdomsMapCaptionProperty;
        }
    }

    public string KingdomsMapCaption
    {
        get
        {
            return KingdomsMapCaptionProperty.GetValue();
        }

        set
        {
            KingdomsMapCaptionProperty.SetValue(value);
        }
    }

    public Property<Vector3> ControlPanelPositionProperty
    {
        get
        {
            return _privateControlPanelPositionProperty;
        }
    }

    public Vector3 ControlPanelPosition
    {
        get
        {
            return ControlPanelPositionProperty.GetValue();
        }

        set
        {
            ControlPanelPositionProperty.SetValue(value);
        }
    }

    public Property<Vector3> KingdomsControlPanelPositionProperty
    {
        get
        {
            return _privateKingdomsControlPanelPositionProperty;
        }
    }

    public Vector3 KingdomsControlPanelPosition
    {
        get
        {
            return KingdomsControlPanelPositionProperty.GetValue();
        }

        set
        {
            KingdomsControlPanelPositionProperty.SetValue(value);
        }
    }

    public Property<bool> KingdomViewHomeKingdomProperty
    {
        get
        {
            return _privateKingdomViewHomeKingdomProperty;
        }
    }

    public bool KingdomViewHomeKingdom
    {
        get
        {
            return KingdomViewHomeKingdomProperty.GetValue();
        }

        set
        {
            KingdomViewHomeKingdomProperty.SetValue(value);
        }
    }

    public Property<string> PlayerEnergyValueProperty
    {
        get
        {
            return _privatePlayerEnergyValueProperty;
        }
    }

    public string PlayerEnergyValue
    {
        get
        {
            return PlayerEnergyValueProperty.GetValue();
        }

        set
        {
            PlayerEnergyValueProperty.SetValue(value);
        }
    }

    public Property<float> EnergySliderValueProperty
    {
        get
        {
            return _privateEnergySliderValueProperty;
        }
    }

    public float EnergySliderValue
    {
        get
        {
            return EnergySliderValueProperty.GetValue();
        }

        set
        {
            EnergySliderValueProperty.SetValue(value);
        }
    }

    public Property<string> AllianceCityPowerProperty
    {
        get
        {
            return _privateAllianceCityPowerProperty;
        }
    }

    public string AllianceCityPower
    {
        get
        {
            return AllianceCityPowerProperty.GetValue();
        }

        set
        {
            AllianceCityPowerProperty.SetValue(value);
        }
    }

    public bool IsFullscreen
    {
        get
        {
            return _isFullScreen;
        }
    }

    /// <summary>
    /// Clicks are ignored while a panel is opening. The remembered request is flipped, but it is
    /// forced to false when fullscreen is already on, so a click that leaves fullscreen also clears
    /// the request. Example: not fullscreen and not clicked gives clicked true, and the toggle
    /// turns fullscreen on. The next click flips clicked to false, it stays false, and the toggle
    /// turns fullscreen off.
    /// </summary>
    public void FullScreenBtnClick()
    {
        if (PanelManager.Instance.IsPanelOpening)
        {
            return;
        }

        _fullscreenBtnClicked = !_fullscreenBtnClicked;
        if (_isFullScreen)
        {
            _fullscreenBtnClicked = false;
        }

        PlayerClickSound();
        TurnFullscreenOnOff(false);
    }

    /// <summary>
    /// Each OpenBuy* entry point passes its resource type to OpenBuyResource, which applies the
    /// fullscreen, opening and duplicate-panel guards.
    /// </summary>
    public void OpenBuyFood()
    {
        OpenBuyResource(ItemType.Food);
    }

    public void OpenBuyWood()
    {
        OpenBuyResource(ItemType.Wood);
    }

    public void OpenBuyStone()
    {
        OpenBuyResource(ItemType.Stone);
    }

    public void OpenBuyIron()
    {
        OpenBuyResource(ItemType.Iron);
    }

    public void OpenBuySilver()
    {
        OpenBuyResource(ItemType.Silver);
    }

    /// <summary>
    /// Plays the click sound and the building sound first. It then looks up PalaceWarrior buildings
    /// in the current city. If there are none, it shows an alert and stops. Otherwise it opens the
    /// building panel for the first one found.
    /// </summary>
    public void HeroAvatarClick()
    {
        PlayerClickSound();
        SoundManager.Instance.PlaySoundByBuildingId(DictionaryInfo.BuildingType.PalaceWarrior);
        var palaceWarriors = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.PalaceWarrior, Game.User.CurrentCityId);
        if (palaceWarriors.Count == 0)
        {
            PanelManager.OpenAlertDialog(Message.Attention, "Здание Чертог Воина не построено.Х", PanelManager.Back, Common.Back);
            return;
        }

        var palaceWarriorData = palaceWarriors[0];
        PanelManager.OpenBuildingPanel(palaceWarriorData);
    }

    public void LeaderboardClickHandler()
    {
        PanelManager.ShowRatings(0);
    }

    /// <summary>
    /// Finds the Castle in the current city, or shows an alert if it is missing. It then opens
    /// BuildingPanel with the castle's CityId, PlacementId and data, with tabIndex 1 so the panel
    /// opens on its second tab rather than the first.
    /// </summary>
    public void PowerClickHandler()
    {
        PlayerClickSound();
        var castle = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Castle, Game.User.CurrentCityId);
        if (castle.Count == 0)
        {
            PanelManager.OpenAlertDialog(Message.Attention, "Здание Дворец не построено.Х", PanelManager.Back, Common.Back);
            return;
        }

        var castleData = castle[0];
        var bpd = new PanelData();
        bpd.CityId = castleData.CityId;
        bpd.PlacementId = castleData.PlacementId;
        bpd.Set("buildingData", castleData);
        bpd.Set("tabIndex", 1);
        PanelManager.Instance.OpenPanel(typeof(BuildingPanel), bpd);
    }

    public void OpenVipStatusPanel()
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<VipAccountPanel>());
    }

    /// <summary>
    /// The bank is not opened in fullscreen, while another panel is opening, or when either bank
    /// panel type is already the active panel. global::BankPanelSwiped.BankPanel is a different
    /// type from the plain BankPanel, so both checks are needed.
    /// </summary>
    public void BankBtnClick()
    {
        if (_isFullScreen || PanelManager.Instance.IsPanelOpening)
        {
            return;
        }

        if (PanelManager.Instance.ActivePanel is BankPanel)
        {
            return;
        }

        if (PanelManager.Instance.ActivePanel is global::BankPanelSwiped.BankPanel)
        {
            return;
        }

        PanelManager.OpenBankWithoutTrigger();
    }

    /// <summary>
    /// Centres the kingdom view on the user's current city point with a zero offset, then calls
    /// Back to close the top panel.
    /// </summary>
    public void GoToUserCity()
    {
        PlayerClickSound();
        KingdomView_v2.ShowLocation(Game.User.CurrentCity.Point, Vector2.zero);
        PanelManager.Back();
    }

    public void ShowBookmarksPanel()
    {
        PlayerClickSound();
        PanelManager.OpenBookmarksPanel();
    }

    public void ShowNavigatorPanel()
    {
        PlayerClickSound();
        PanelManager.OpenNavigation();
    }

    public void ShowGoToPositionDialog()
    {
        PlayerClickSound();
        // All panels are closed before the dialog opens, so the dialog is the only panel on the
        // stack.
        PanelManager.CloseAll();
        PanelManager.ShowGoToPositionDialog();
    }

    public void FindKingdom()
    {
        PlayerClickSound();
        PanelManager.Instance.OpenPanel(typeof(KingdomFindDialog));
    }

    public void HomeKingdom()
    {
        PlayerClickSound();
        // Points the kingdoms view at the kingdom that holds the user's current city.
        KingdomsView.Instance.LookAtKingdom(Game.User.CurrentCity.KingdomId);
    }

    /// <summary>
    /// Calls base.Init first, then resets the fullscreen flags and sets defaults: the small panel
    /// visible, level "1" and City state. Each call starts another update loop and adds every
    /// handler again; nothing in this class removes them. The closing UpdateState(false) sets the
    /// initial State without touching the fullscreen flags.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _isFullScreen = false;
        _fullscreenBtnClicked = false;
        OutdoorSmallPanelVisible = true;
        PlayerLevelValue = "1";
        State = CITY_STATE;
        // The loop runs on Game, not on this panel, so it keeps ticking independently of this
        // object's own coroutine host.
        Game.StartCoroutine(UpdateFrameCoroutine());
        Game.CityManager.CityChanged += ChangeUpPanelParametersHandler;
        Game.VipStatusManager.Changed += VipStatusChangedHandler;
        Game.HeroManager.HeroChanged += HeroChangedHandler;
        Game.HeroManager.HeroSpellPowerChanged += HeroSpellPowerChangedHandler;
        ViewSwitcher.Instance.Changed += ViewChangedHandler;
        PanelManager.Instance.PanelClosed += PanelClosedHandler;
        PanelManager.Instance.PanelOpened += PanelOpenedHandler;
        Game.HeroManager.HeroLevelChanged += HeroLevelChangedHandler;
        Game.HeroManager.HeroXpChanged += HeroXpChangedHandler;
        Game.UserManager.UserChanged += UserChangedHandler;
        Game.GameStopped += GameStoppedHandler;
        UpdateState(false);
    }

    /// <summary>
    /// off takes priority over on, and with neither flag the state toggles. Example: off and on
    /// both true gives false. outterClick also drops the remembered request, so closing the last
    /// panel will not re-enter fullscreen. The result is mirrored to FullscreenIsOn and passed with
    /// forced to PanelManager.OutdoorFullscreen.
    /// </summary>
    public void TurnFullscreenOnOff(bool forced, bool off = false, bool on = false, bool outterClick = false)
    {
        if (off)
        {
            _isFullScreen = false;
        }
        else if (on)
        {
            _isFullScreen = true;
        }
        else
        {
            _isFullScreen = !_isFullScreen;
        }

        if (outterClick)
        {
            _fullscreenBtnClicked = false;
        }

        FullscreenIsOn = _isFullScreen;
        PanelManager.Instance.OutdoorFullscreen(_isFullScreen, forced);
    }

    /// <summary>
    /// Refreshes the rating, reloads the avatar only when the skin path changed, sets PlayerName,
    /// and finally refreshes the level and experience values. It reads Game.User.CurrentCity.Hero,
    /// so a current city with a hero must exist.
    /// </summary>
    private void InitHeroBlock()
    {
        UpdateRatingValue();
        var heroData = Game.User.CurrentCity.Hero;
        var path = DataHelper.GetHeroSkinIcon(heroData);
        if (path != _lastHeroPath)
        {
            // The previous path is released before the new load starts, so only one avatar texture
            // is held by this panel.
            Bundles.Textures.UnloadAsset(_lastHeroPath);
            _lastHeroPath = path;
            // The texture arrives through the callback, which assigns HeroAvatar when loading
            // completes rather than during this call.
            Bundles.Textures.Load(new LoadWaiter<Texture2D> { Preload = false, sender = this, Callback = texture => HeroAvatar = texture }, _lastHeroPath);
        }

        DictionaryInfo.HeroLevel nextLevel;
        // A missing Level+1 entry in HeroLevels marks the hero as max level. In that case
        // PlayerName shows Common.Maximum; otherwise it shows the hero's Xp with thousands
        // separators.
        if (!Game.Dictionary.HeroLevels.TryGetValue(heroData.Level + 1, out nextLevel))
        {
            PlayerName = Common.Maximum;
        }
        else
        {
            PlayerName = heroData.Xp.FormatNumberWithSeparator();
        }

        UpdateLevelValue();
    }

    private void UpdateRatingValue()
    {
        PlayerRatingValue = Game.User.Power.FormatNumberWithSeparator();
    }

    /// <summary>
    /// The slider compares current Xp against the next level's Xp entry. Example: Xp 150 with a
    /// next-level Xp of 600 gives a slider of 0.25 and text "150/600". At max level the slider is
    /// full at 1 and the text is empty.
    /// </summary>
    private void UpdateLevelValue()
    {
        var heroData = Game.User.CurrentCity.Hero;
        PlayerLevelValue = heroData.Level.ToString();
        if (!Game.Dictionary.HeroLevels.ContainsKey(heroData.Level + 1))
        {
            ExpSliderValue = 1.0f;
            ExpText = string.Empty;
        }
        else
        {
            var nextLevel = Game.Dictionary.HeroLevels[heroData.Level + 1];
            // The divisor is cast to float so the division is not integer division, which would
            // give 0 for every value below the target.
            ExpSliderValue = heroData.Xp / (float) nextLevel.Xp;
            ExpText = string.Format("{0}/{1}", heroData.Xp, nextLevel.Xp);
        }
    }

    /// <summary>
    /// Example: SpellPower 30 of 120 gives 0.25, so the label shows SpellPowerRestoreTime as a time
    /// string. At a ratio of 1 or more, IsEnergyFull is set and the label shows the power value
    /// instead. The numerator is cast to float before the division. If SpellPowerMax were 0, the
    /// result would be infinity or NaN, and NaN fails the &gt;= check.
    /// </summary>
    private void UpdateEnergyValue()
    {
        var heroData = Game.User.CurrentCity.Hero;
        EnergySliderValue = (float) heroData.SpellPower / heroData.SpellPowerMax;
        if (EnergySliderValue >= 1.0f)
        {
            IsEnergyFull = true;
            PlayerEnergyValue = heroData.SpellPower.ConvertIntNumberToString();
        }
        else
        {
            IsEnergyFull = false;
            PlayerEnergyValue = heroData.SpellPowerRestoreTime.SecondsToString();
        }
    }

    /// <summary>
    /// Returns at once when no KingdomView_v2 instance exists. In City the kingdom and position
    /// listeners are detached. In map views they are attached and both handlers are called
    /// immediately with the current kingdom and target point, so the labels are correct before the
    /// first event fires.
    /// </summary>
    protected virtual void UpdateOutdoorPosition()
    {
        if (KingdomView_v2.Instance == null)
        {
            return;
        }

        if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City)
        {
            KingdomView_v2.Instance.KingdomChanged -= Instance_KingdomChanged;
            KingdomView_v2.Instance.PositionChanged -= Instance_PositionChanged;
        }
        else
        {
            KingdomView_v2.Instance.KingdomChanged += Instance_KingdomChanged;
            KingdomView_v2.Instance.PositionChanged += Instance_PositionChanged;
            var kingdomId = KingdomView_v2.Instance.CurrentKingdomId;
            Instance_KingdomChanged(kingdomId);
            Instance_PositionChanged(KingdomView_v2.Instance.TargetLocationPoint);
        }
    }

    /// <summary>
    /// KingdomViewHomeKingdom is true only when a user and a current city exist and the city's
    /// kingdom matches the id. The kingdom name falls back to "Undefined" when the id is not in
    /// KingdomsById.
    /// </summary>
    private void Instance_KingdomChanged(int kingdomId)
    {
        var user = Game.User;
        KingdomViewHomeKingdom = user != null && user.CurrentCity != null && user.CurrentCity.KingdomId == kingdomId;
        CurrentKingdomName = Game.KingdomManager.KingdomsById.ContainsKey(kingdomId) ? Game.KingdomManager.KingdomsById[kingdomId].Name : "Undefined";
    }

    /// <summary>
    /// These hold the running distance fade coroutines. Each is non-null while its coroutine runs
    /// and is used to stop it and to avoid starting a second copy. The hide handle is protected so
    /// a subclass can start HideDistanceCoroutine through it; ClearDistanceCoroutines stops it like
    /// the others.
    /// </summary>
    protected IEnumerator _hideDistanceCoroutine;
    private IEnumerator _quickhideDistanceCoroutine;
    private IEnumerator _showDistanceCoroutine;

    protected virtual void HideDistance()
    {
        DistanceVisible = false;
    }

    /// <summary>
    /// This hook is called after each distance label update and is empty in this class.
    /// </summary>
    protected virtual void RunHideDistanceAnimation()
    {
    }

    /// <summary>
    /// The position label is updated whenever both the position and the city point exist. The
    /// distance indicator is handled only in the home kingdom and only when DistanceGameObject is
    /// set. When the home city is visible on screen, the indicator fades out and is hidden once it
    /// is transparent. Otherwise it fades in, shows the rounded distance and turns the arrow toward
    /// the home city.
    /// </summary>
    protected virtual void Instance_PositionChanged(Point position)
    {
        var cityPoint = GetCityPoint();
        if (position == null || cityPoint == null)
        {
            return;
        }

        CurrentPosition = GetCurrentPosition(position);
        if (!KingdomViewHomeKingdom)
        {
            DistanceVisible = false;
            return;
        }

        if (DistanceGameObject == null)
        {
            return;
        }

        // The city point is converted by KingdomView_v2 into the coordinates that IsHomeVisible
        // expects.
        var coords = KingdomView_v2.Instance.GetCoords(cityPoint);
        var needHide = IsHomeVisible(coords);
        UpdateVisible(!needHide);

        if (needHide)
        {
            // DistanceVisible is cleared only after the quick-hide fade has brought alpha to 0;
            // until then the fade is still running.
            if (DistanceGameObject.GetComponent<UIWidget>().alpha <= 0)
            {
                HideDistance();
            }

            return;
        }

        DistanceVisible = true;
        DistanceLabel = string.Format(WatchTower_Dialog.League, Mathf.RoundToInt(cityPoint.DistanceTo(position)));
        RunHideDistanceAnimation();

        // The angle is Atan2 in radians multiplied by 57.29578 to get degrees. Example: tx = 10
        // and ty = 10 give 45. It is negated and applied around the Z axis.
        var tx = position.X - cityPoint.X;
        var ty = position.Y - cityPoint.Y;
        var rotation = Mathf.Atan2(ty, tx) * 57.29578f;
        // The indicator must have a child named DistanceArrow. FindChild returns null otherwise,
        // and setting its rotation would throw.
        DistanceGameObject.transform.FindChild("DistanceArrow").rotation = Quaternion.AngleAxis(-rotation, Vector3.forward);
    }

    /// <summary>
    /// Returning true means the home city is on screen, so the distance indicator is faded out.
    /// </summary>
    protected abstract bool IsHomeVisible(Vector2 globalCityPoint);

    /// <summary>
    /// Returns null when there is no user or no current city, which makes Instance_PositionChanged
    /// return early.
    /// </summary>
    protected static Point GetCityPoint()
    {
        var user = Game.User;
        return user == null || user.CurrentCity == null ? null : user.CurrentCity.Point;
    }

    /// <summary>
    /// true fades in and false fades out. Each branch stops the opposite coroutine and starts its
    /// own only when it is not already running. Fade-in also starts only when alpha is below 1. All
    /// coroutines run on PanelManager.Instance, so they must be stopped there.
    /// </summary>
    protected void UpdateVisible(bool b)
    {
        if (b)
        {
            if (_quickhideDistanceCoroutine != null)
            {
                PanelManager.Instance.StopCoroutine(_quickhideDistanceCoroutine);
            }

            _quickhideDistanceCoroutine = null;

            if (_showDistanceCoroutine == null && DistanceGameObject.GetComponent<UIWidget>().alpha < 1)
            {
                _showDistanceCoroutine = ShowDistanceCoroutine();
                PanelManager.Instance.StartCoroutine(_showDistanceCoroutine);
            }
        }
        else
        {
            if (_showDistanceCoroutine != null)
            {
                PanelManager.Instance.StopCoroutine(_showDistanceCoroutine);
            }

            _showDistanceCoroutine = null;

            if (_quickhideDistanceCoroutine == null)
            {
                _quickhideDistanceCoroutine = QuickHideDistanceCoroutine();
                PanelManager.Instance.StartCoroutine(_quickhideDistanceCoroutine);
            }
        }
    }

    protected virtual void ShowDistanceCoroutine_ResetObjects()
    {
    }

    /// <summary>
    /// The default step adds 0.05 per frame, so a fade from 0 to 1 takes about 20 frames.
    /// </summary>
    protected virtual void ShowDistanceCoroutine_ChangeObjects()
    {
        DistanceGameObject.GetComponent<UIWidget>().alpha += 0.05f;
    }

    /// <summary>
    /// Subclasses can override how the position label is formatted.
    /// </summary>
    protected virtual string GetCurrentPosition(Point position)
    {
        return position.CoordToUIString(false);
    }

    /// <summary>
    /// Waits 0.1 s, lets a subclass reset its objects, then raises alpha each frame until it
    /// reaches at least 1. Finally it clears its handle so UpdateVisible can start it again.
    /// </summary>
    private IEnumerator ShowDistanceCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        ShowDistanceCoroutine_ResetObjects();
        while (DistanceGameObject.GetComponent<UIWidget>().alpha < 1)
        {
            ShowDistanceCoroutine_ChangeObjects();
            yield return null;
        }

        PanelManager.Instance.StopCoroutine(_showDistanceCoroutine);
        _showDistanceCoroutine = null;
    }

    /// <summary>
    /// Waits 5 s, then lowers alpha by 0.05 per frame until it reaches 0, and clears
    /// _hideDistanceCoroutine when done.
    /// </summary>
    protected IEnumerator HideDistanceCoroutine()
    {
        yield return new WaitForSeconds(5);
        while (DistanceGameObject.GetComponent<UIWidget>().alpha > 0)
        {
            DistanceGameObject.GetComponent<UIWidget>().alpha -= 0.05f;
            yield return null;
        }

        PanelManager.Instance.StopCoroutine(_hideDistanceCoroutine);
        _hideDistanceCoroutine = null;
    }

    /// <summary>
    /// Alpha is set to 1 before the quick fade, so the fade always starts from fully visible.
    /// </summary>
    protected virtual void QuickHideDistanceCoroutine_ResetObjects()
    {
        DistanceGameObject.GetComponent<UIWidget>().alpha = 1;
    }

    protected virtual void QuickHideDistanceCoroutine_ChangeObjects()
    {
        DistanceGameObject.GetComponent<UIWidget>().alpha -= 0.05f;
    }

    /// <summary>
    /// After 0.1 s, resets the objects through the hook and lowers alpha each frame through the
    /// hook until it reaches 0.
    /// </summary>
    private IEnumerator QuickHideDistanceCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        QuickHideDistanceCoroutine_ResetObjects();
        while (DistanceGameObject.GetComponent<UIWidget>().alpha > 0)
        {
            QuickHideDistanceCoroutine_ChangeObjects();
            yield return null;
        }

        PanelManager.Instance.StopCoroutine(_quickhideDistanceCoroutine);
    }

    /// <summary>
    /// Stops all three fades and nulls their handles. ViewChangedHandler calls it so no fade from
    /// the previous view keeps changing the indicator.
    /// </summary>
    private void ClearDistanceCoroutines()
    {
        if (_hideDistanceCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_hideDistanceCoroutine);
        }

        _hideDistanceCoroutine = null;

        if (_showDistanceCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_showDistanceCoroutine);
        }

        _showDistanceCoroutine = null;

        if (_quickhideDistanceCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_quickhideDistanceCoroutine);
        }

        _quickhideDistanceCoroutine = null;
    }

    /// <summary>
    /// The loop never ends. Each pass waits 1 s. While there is no user or no city list, it waits
    /// another second and skips the update. Otherwise it refreshes the VIP countdown and calls
    /// UpdateFrame.
    /// </summary>
    private IEnumerator UpdateFrameCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (Game.User == null || Game.User.Cities == null)
            {
                yield return new WaitForSeconds(1.0f);
                continue;
            }

            UpdateVipStatusTime();
            UpdateFrame();
        }
    }

    private void UpdateFrame()
    {
        if (Game == null && Game.User == null)
        {
            return;
        }
    }

    /// <summary>
    /// Does nothing in fullscreen or while a panel is opening. It also skips when the active
    /// resource shop already shows this item type. Otherwise it plays the "items" sound and opens
    /// the shop with the current city and the requested type.
    /// </summary>
    private void OpenBuyResource(ItemType type)
    {
        if (_isFullScreen || PanelManager.Instance.IsPanelOpening)
        {
            return;
        }

        var panel = PanelManager.Instance.ActivePanel as SimpleResourcesShopPanel;
        if (panel != null && panel.Data != null && panel.GetData<ItemType>("itemType") == type)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("items");
        var data = new PanelData();
        data.CityId = Game.User.CurrentCityId;
        data.Set("itemType", type);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SimpleResourcesShopPanel>(), data);
    }

    /// <summary>
    /// Every click handler here plays its click sound through this virtual hook, so a subclass can
    /// replace the sound.
    /// </summary>
    protected virtual void PlayerClickSound()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    protected override Vector3 GetShowPosition()
    {
        return new Vector3(-384, 0, 0);
    }

    /// <summary>
    /// The view type sets Location and the close button value; the AllianceCity view leaves both
    /// unchanged. State is then recomputed with fullscreen reset, the fades are cleared, and
    /// fullscreen is forced off through PanelManager. Last, the kingdom listeners are re-attached
    /// or detached for the new view.
    /// </summary>
    private void ViewChangedHandler()
    {
        var viewType = ViewSwitcher.Instance.CurrentViewType;

        switch (viewType)
        {
            case GUILocationType.City:
                Location = true;
                CityWorldCloseButtonVisibility = 1;
                break;
            case GUILocationType.World:
                Location = false;
                CityWorldCloseButtonVisibility = 2;
                FullscreenIsOn = false;
                break;
            case GUILocationType.Kingdoms:
                Location = false;
                CityWorldCloseButtonVisibility = 2;
                FullscreenIsOn = false;
                break;
            case GUILocationType.AllianceCity:
                break;
            default:
                // Any view type not listed is logged, and the rest of the handler still runs.
                LogError("Unkonwn view type: {0}", ViewSwitcher.Instance.CurrentViewType);
                break;
        }

        // UpdateState(true) resets the fullscreen flags only in World and Kingdoms. The
        // assignments after it reset them for every view.
        UpdateState(true);
        ClearDistanceCoroutines();
        OutdoorSmallPanelVisible = true;
        _isFullScreen = false;
        _fullscreenBtnClicked = false;
        PanelManager.Instance.OutdoorFullscreen(_isFullScreen, true);
        UpdateOutdoorPosition();
    }

    private void UserChangedHandler()
    {
        UpdateRatingValue();
    }

    /// <summary>
    /// UpdateLevelValue runs here and again at the end of InitHeroBlock, so the level values are
    /// written twice.
    /// </summary>
    private void HeroXpChangedHandler()
    {
        UpdateLevelValue();
        InitHeroBlock();
    }

    private void HeroLevelChangedHandler(int v)
    {
        UpdateLevelValue();
        InitHeroBlock();
    }

    private void HeroChangedHandler(int v)
    {
        InitHeroBlock();
    }

    private void HeroSpellPowerChangedHandler()
    {
        UpdateEnergyValue();
    }

    public void ChangeUpPanelParametersHandler(int id)
    {
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the small panel is always visible when not in
    /// fullscreen. In fullscreen it is visible only when at least one panel is open and the only
    /// open panel is not WorldLocationDialog or GoToPositionDialog. Example: in fullscreen with
    /// just GoToPositionDialog open, the count is 1 and that panel is found, so the small panel is
    /// hidden.
    /// </summary>
    private void PanelOpenedHandler(DynamicControl v)
    {
        OutdoorSmallPanelVisible = PanelManager.Instance.PanelCount > 0 &&
                                   (PanelManager.Instance.PanelCount != 1 ||
                                    PanelManager.Instance.GetPanel<WorldLocationDialog>() == null &&
                                    PanelManager.Instance.GetPanel<GoToPositionDialog>() == null) ||
                                   !_isFullScreen;
        UpdateState();
    }

    /// <summary>
    /// The visibility rule matches PanelOpenedHandler. In addition, when the user asked for
    /// fullscreen and the last panel has closed, fullscreen is forced back on.
    /// </summary>
    private void PanelClosedHandler(DynamicControl v)
    {
        OutdoorSmallPanelVisible = PanelManager.Instance.PanelCount > 0 &&
                                   (PanelManager.Instance.PanelCount != 1 ||
                                    PanelManager.Instance.GetPanel<WorldLocationDialog>() == null &&
                                    PanelManager.Instance.GetPanel<GoToPositionDialog>() == null) ||
                                   !_isFullScreen;
        UpdateState();
        if (_fullscreenBtnClicked && PanelManager.Instance.PanelCount == 0)
        {
            TurnFullscreenOnOff(forced: true, on: true);
        }
    }

    /// <summary>
    /// When a panel covers the scene, the state becomes ALLIANCE_CITY_STATE while an alliance city
    /// panel is visible and SendResourcesPanel is absent or hidden; otherwise it becomes
    /// CITY_STATE. The early return leaves the fullscreen flags alone. Otherwise the state follows
    /// the current view, and disableFullscreen resets the flags only in World and Kingdoms.
    /// </summary>
    protected virtual void UpdateState(bool disableFullscreen = false)
    {
        if (PanelManager.Instance.IsAnyPanelVisible && !PanelManager.Instance.IsSceneVisible)
        {
            FullStateVisible = false;

            if (PanelManager.Instance.IsAnyAllianceCityPanelVisible)
            {
                var sendResourcesPanel = PanelManager.Instance.GetPanel<SendResourcesPanel>();
                if (sendResourcesPanel == null || !sendResourcesPanel.Visible)
                {
                    State = ALLIANCE_CITY_STATE;
                }
                else
                {
                    State = CITY_STATE;
                }
            }
            else
            {
                State = CITY_STATE;
            }

            return;
        }

        var viewType = ViewSwitcher.Instance.CurrentViewType;
        switch (viewType)
        {
            case GUILocationType.World:
                State = WORLD_STATE;
                FullStateVisible = false;

                if (disableFullscreen)
                {
                    _isFullScreen = false;
                    _fullscreenBtnClicked = false;
                    OutdoorSmallPanelVisible = true;
                }

                // This runs after the optional reset, so the control panel position reflects the
                // reset fullscreen flag.
                CheckWorldPanelPos();
                break;
            case GUILocationType.Kingdoms:
                State = KINGDOMS_STATE;
                FullStateVisible = false;

                if (disableFullscreen)
                {
                    _isFullScreen = false;
                    _fullscreenBtnClicked = false;
                    OutdoorSmallPanelVisible = true;
                }

                CheckKingdomsPanelPos();
                UpdateLanguage();
                break;
            case GUILocationType.AllianceCity:
                FullStateVisible = false;
                State = ALLIANCE_CITY_STATE;
                break;

            // City and any view type not listed above take this branch, the only one that shows
            // the full state block.
            default: // city
                State = CITY_STATE;
                FullStateVisible = true;
                break;
        }
    }

    /// <summary>
    /// Re-reads the rating label and map caption from the Language members each time the Kingdoms
    /// state is entered.
    /// </summary>
    private void UpdateLanguage()
    {
        PlayerRatingText = RewardForBuildingsImprovement.Power;
        KingdomsMapCaption = Kingdom_Dialog.Win_Name;
    }

    private void GameStoppedHandler()
    {
        _initVip = false;
    }

    /// <summary>
    /// The data argument is not read here; this handler only enables the per-second countdown and
    /// refreshes it once immediately.
    /// </summary>
    private void VipStatusChangedHandler(VipStatusData data)
    {
        if (Game.User == null)
        {
            return;
        }

        _initVip = true;
        UpdateVipStatusTime();
    }
    
    /// <summary>
    /// Nothing is written until a VIP change has been seen, or while no status time exists.
    /// PlayerVipStatus receives the remaining seconds cast to int, which truncates: 3599.7 becomes
    /// 3599. The same seconds are also formatted as a time string.
    /// </summary>
    private void UpdateVipStatusTime()
    {
        if (!_initVip || Game.VipStatusManager.statusTime == null)
        {
            return;
        }

        var seconds = Game.VipStatusManager.statusTime.RemainingTime;
        PlayerVipStatus = (int) seconds;
        PlayerVipStatusTimeLeft = seconds.SecondsToString();
    }

    /// <summary>
    /// Y becomes 0 in fullscreen and -54 otherwise, while X and Z are kept. Vector3 is a struct, so
    /// a whole new vector is written back through the property.
    /// </summary>
    private void CheckKingdomsPanelPos()
    {
        var val = _isFullScreen ? 0 : (float) -54;
        KingdomsControlPanelPosition = new Vector3(KingdomsControlPanelPosition.x, val, KingdomsControlPanelPosition.z);
    }

    /// <summary>
    /// Works the same way as CheckKingdomsPanelPos, but for the world map control panel.
    /// </summary>
    private void CheckWorldPanelPos()
    {
        var val = _isFullScreen ? 0 : (float) -54;
        ControlPanelPosition = new Vector3(ControlPanelPosition.x, val, ControlPanelPosition.z);
    }
}
