/*
 * Drives the city-view overlay: visibility of the chest, news, login-bonus and screen buttons, and
 * the positions of the button groups, all through EZData Property values that the UI binds to.
 * Init subscribes to game, view, panel, building-mode, daily-bonus, news and tutorial events,
 * finds the scene objects, and starts a coroutine that refreshes the daily-bonus countdown and the
 * chest animation once a second. Most view events lead into UpdateIsCityView, which recomputes
 * visibility from building mode, current view and whether the game has started. The chest moves
 * between Close while time remains, Ring when the bonus is ready and Open after a click, with
 * _chestOpened and _curentState shared by the click handler, the timer coroutine and the refresh.
 * Init must run first because it assigns _fishkaScene and _chestAnimator, which the handlers use.
 */
using System.Collections;
using Data;
using EZData;
using UnityEngine;

public class CommonPanel : Control
{
    /// <summary>
    /// Scene root found by name in Init; the offer objects and the chest are its children, and
    /// UpdateIsCityView activates or deactivates it with FishkaVisible.
    /// </summary>
    private GameObject _fishkaScene;
    /// <summary>
    /// These public offer references are reassigned in Init from children of _fishkaScene, so any
    /// value set beforehand is replaced.
    /// </summary>
    public GameObject PackageOffer;
    public GameObject SpecialOffer;
    public GameObject TriggerOffer;
    public GameObject EventTriggerOffer;

    /// <summary>
    /// Latest data from DailyBonusUpdated; null until that event fires, and UpdateDailyBonusData
    /// does nothing while it is null.
    /// </summary>
    private DailyBonusData _dailyBonus;

    /// <summary>
    /// Animator on the "chest" child of _fishkaScene; every chest animation goes through
    /// PlayChestAnimation.
    /// </summary>
    private Animator _chestAnimator;

    /// <summary>
    /// Last state passed to PlayChestAnimation; UpdateDailyBonusData reads it so that a ready chest
    /// already shown as Open is not switched to Ring.
    /// </summary>
    private ChestAnimationState _curentState;

    /// <summary>
    /// Iteration count for ChestPanelOpenTimer; ChestClick sets it to 1, giving one one-second
    /// pass.
    /// </summary>
    private int _chestTimerCount;

    /// <summary>
    /// True after a click has opened the chest; cleared by CloseChest, by new daily-bonus data and
    /// by the timer when the panel cannot be shown. While true, ChestClick does nothing beyond its
    /// sound.
    /// </summary>
    private bool _chestOpened;

    /// <summary>
    /// True between DailyLoginBonusAdded and DailyLoginBonusGetted; it is one of the conditions for
    /// LoginBonusVisible.
    /// </summary>
    private bool _loginButtonEnabled;

    /// <summary>
    /// Undefined is the default value of _curentState until Init plays Close.
    /// </summary>
    private enum ChestAnimationState
    {
        Undefined,
        Open,
        Close,
        Ring
    }


    #region FishkaVisible Property 

    /// <summary>
    /// Each region pairs a readonly Property&lt;T&gt; with a plain accessor that reads and writes
    /// through it, so UI bound to the Property object sees values set through the accessor.
    /// </summary>
    private readonly Property<bool> _privateFishkaVisibleProperty = new Property<bool>();
    public Property<bool> FishkaVisibleProperty
    {
        get { return _privateFishkaVisibleProperty; }
    }

    /// <summary>
    /// Set in UpdateIsCityView to city view and game started; the same value switches _fishkaScene
    /// on or off.
    /// </summary>
    public bool FishkaVisible
    {
        get { return FishkaVisibleProperty.GetValue(); }
        set { FishkaVisibleProperty.SetValue(value); }
    }

    #endregion

    #region ChestVisible Property 

    private readonly Property<bool> _privateChestVisibleProperty = new Property<bool>();
    public Property<bool> ChestVisibleProperty
    {
        get { return _privateChestVisibleProperty; }
    }

    /// <summary>
    /// Same as FishkaVisible but also false in building mode.
    /// </summary>
    public bool ChestVisible
    {
        get { return ChestVisibleProperty.GetValue(); }
        set { ChestVisibleProperty.SetValue(value); }
    }

    #endregion

    #region ChestClickEffectEnable Property 

    private readonly Property<bool> _privateChestClickEffectEnableProperty = new Property<bool>();
    public Property<bool> ChestClickEffectEnableProperty
    {
        get { return _privateChestClickEffectEnableProperty; }
    }

    public bool ChestClickEffectEnable
    {
        get { return ChestClickEffectEnableProperty.GetValue(); }
        set { ChestClickEffectEnableProperty.SetValue(value); }
    }

    #endregion

    #region ChestClickEffectColor Property 

    private readonly Property<Color> _privateChestClickEffectColorProperty = new Property<Color>();
    public Property<Color> ChestClickEffectColorProperty
    {
        get { return _privateChestClickEffectColorProperty; }
    }

    /// <summary>
    /// Switched between black and a dark grey by ChestClickStart and ChestClickEnd.
    /// </summary>
    public Color ChestClickEffectColor
    {
        get { return ChestClickEffectColorProperty.GetValue(); }
        set { ChestClickEffectColorProperty.SetValue(value); }
    }

    #endregion

    #region IsFullscreen Property 

    private readonly Property<bool> _privateIsFullscreenProperty = new Property<bool>();
    public Property<bool> IsFullscreenProperty
    {
        get { return _privateIsFullscreenProperty; }
    }

    /// <summary>
    /// Taken from OutdoorFullscreenChanged; it selects the y offsets of the right-hand button
    /// groups.
    /// </summary>
    public bool IsFullscreen
    {
        get { return IsFullscreenProperty.GetValue(); }
        set { IsFullscreenProperty.SetValue(value); }
    }

    #endregion

    #region ScreenButtonVisible Property 

    private readonly Property<bool> _privateScreenButtonVisibleProperty = new Property<bool>();
    public Property<bool> ScreenButtonVisibleProperty
    {
        get { return _privateScreenButtonVisibleProperty; }
    }

    /// <summary>
    /// True only outside building mode, in city view, with the game started; UpdateLeftButtons
    /// moves the news button when it is false.
    /// </summary>
    public bool ScreenButtonVisible
    {
        get { return ScreenButtonVisibleProperty.GetValue(); }
        set { ScreenButtonVisibleProperty.SetValue(value); }
    }

    #endregion

    #region DailyBonusTime Property 

    private readonly Property<string> _privateDailyBonusTimeProperty = new Property<string>();
    public Property<string> DailyBonusTimeProperty
    {
        get { return _privateDailyBonusTimeProperty; }
    }

    /// <summary>
    /// Remaining bonus time as text, rewritten on every UpdateDailyBonusData call.
    /// </summary>
    public string DailyBonusTime
    {
        get { return DailyBonusTimeProperty.GetValue(); }
        set { DailyBonusTimeProperty.SetValue(value); }
    }

    #endregion

    #region TimeVisibility Property 

    private readonly Property<bool> _privateTimeVisibilityProperty = new Property<bool>();
    public Property<bool> TimeVisibilityProperty
    {
        get { return _privateTimeVisibilityProperty; }
    }

    /// <summary>
    /// Hidden once remaining time drops below 0.5 seconds, shown again at 0.5 or more.
    /// </summary>
    public bool TimeVisibility
    {
        get { return TimeVisibilityProperty.GetValue(); }
        set { TimeVisibilityProperty.SetValue(value); }
    }

    #endregion

    #region ChangeScreenState Property 

    private readonly Property<int> _privateChangeScreenStateProperty = new Property<int>();
    public Property<int> ChangeScreenStateProperty
    {
        get { return _privateChangeScreenStateProperty; }
    }

    public int ChangeScreenState {
        get
        {
            return ChangeScreenStateProperty.GetValue();
        }
        // The value 1 plays "clouds_in" and 2 plays "clouds_out"; other values, such as the 0 set
        // in Init, play nothing. The sound plays before the value is stored and also plays when
        // the value is unchanged.
        set
        {
            if (value == 1) { SoundManager.Instance.PlaySoundByName("clouds_in"); }
            if (value == 2) { SoundManager.Instance.PlaySoundByName("clouds_out"); }
            ChangeScreenStateProperty.SetValue(value);
        }
    }

    #endregion

    #region ChangeScreenVisible Property 

    private readonly Property<bool> _privateChangeScreenVisibleProperty = new Property<bool>();
    public Property<bool> ChangeScreenVisibleProperty
    {
        get { return _privateChangeScreenVisibleProperty; }
    }

    public bool ChangeScreenVisible
    {
        get { return ChangeScreenVisibleProperty.GetValue(); }
        set { ChangeScreenVisibleProperty.SetValue(value); }
    }

    #endregion

    #region ChangeScreenContainerGameObject Property 

    private readonly Property<GameObject> _privateChangeScreenContainerGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> ChangeScreenContainerGameObjectProperty
    {
        get { return _privateChangeScreenContainerGameObjectProperty; }
    }

    /// <summary>
    /// Assigning a GameObject sets ChangeScreenVisible to whether it is non-null; for example, null
    /// gives false.
    /// </summary>
    public GameObject ChangeScreenContainerGameObject
    {
        get { return ChangeScreenContainerGameObjectProperty.GetValue(); }
        set { ChangeScreenVisibleProperty.SetValue(value==null? false : true); }
    }

    #endregion

    #region IntroTextVisible  Property 

    private readonly Property<bool> _privateIntroTextVisibleProperty = new Property<bool>();
    public Property<bool> IntroTextVisibleProperty
    {
        get { return _privateIntroTextVisibleProperty; }
    }

    public bool IntroTextVisible
    {
        get { return IntroTextVisibleProperty.GetValue(); }
        set { IntroTextVisibleProperty.SetValue(value); }
    }

    #endregion

    #region IntroStartText1 Property 

    private readonly Property<string> _privateIntroStartText1Property = new Property<string>();
    public Property<string> IntroStartText1Property
    {
        get { return _privateIntroStartText1Property; }
    }

    public string IntroStartText1
    {
        get { return IntroStartText1Property.GetValue(); }
        set { IntroStartText1Property.SetValue(value); }
    }

    #endregion

    #region IntroStartText2 Property 

    private readonly Property<string> _privateIntroStartText2Property = new Property<string>();
    public Property<string> IntroStartText2Property
    {
        get { return _privateIntroStartText2Property; }
    }

    public string IntroStartText2
    {
        get { return IntroStartText2Property.GetValue(); }
        set { IntroStartText2Property.SetValue(value); }
    }

    #endregion

    #region IntroStartText3 Property 

    private readonly Property<string> _privateIntroStartText3Property = new Property<string>();
    public Property<string> IntroStartText3Property
    {
        get { return _privateIntroStartText3Property; }
    }

    public string IntroStartText3
    {
        get { return IntroStartText3Property.GetValue(); }
        set { IntroStartText3Property.SetValue(value); }
    }

    #endregion

    #region IntroEndText Property 

    private readonly Property<string> _privateIntroEndTextProperty = new Property<string>();
    public Property<string> IntroEndTextProperty
    {
        get { return _privateIntroEndTextProperty; }
    }

    public string IntroEndText
    {
        get { return IntroEndTextProperty.GetValue(); }
        set { IntroEndTextProperty.SetValue(value); }
    }

    #endregion

    #region LoginBonusVisible Property 

    private readonly Property<bool> _privateLoginBonusVisibleProperty = new Property<bool>();
    public Property<bool> LoginBonusVisibleProperty
    {
        get { return _privateLoginBonusVisibleProperty; }
    }

    public bool LoginBonusVisible
    {
        get { return LoginBonusVisibleProperty.GetValue(); }
        set { LoginBonusVisibleProperty.SetValue(value); }
    }

    #endregion

    #region NewsButtonVisible Property 

    private readonly Property<bool> _privateNewsButtonVisibleProperty = new Property<bool>();
    public Property<bool> NewsButtonVisibleProperty
    {
        get { return _privateNewsButtonVisibleProperty; }
    }

    public bool NewsButtonVisible
    {
        get { return NewsButtonVisibleProperty.GetValue(); }
        set { NewsButtonVisibleProperty.SetValue(value); }
    }

    #endregion

    #region NewsClickEffectEnable Property 

    private readonly Property<bool> _privateNewsClickEffectEnableProperty = new Property<bool>();
    public Property<bool> NewsClickEffectEnableProperty
    {
        get { return _privateNewsClickEffectEnableProperty; }
    }

    public bool NewsClickEffectEnable
    {
        get { return NewsClickEffectEnableProperty.GetValue(); }
        set { NewsClickEffectEnableProperty.SetValue(value); }
    }

    #endregion

    #region NewsCount Property 

    private readonly Property<int> _privateNewsCountProperty = new Property<int>();
    public Property<int> NewsCountProperty
    {
        get { return _privateNewsCountProperty; }
    }

    public int NewsCount
    {
        get { return NewsCountProperty.GetValue(); }
        set { NewsCountProperty.SetValue(value); }
    }

    #endregion

    #region Slot4 Property 

    private readonly Property<GameObject> _privateSlot4Property = new Property<GameObject>();
    public Property<GameObject> Slot4Property
    {
        get { return _privateSlot4Property; }
    }

    public GameObject Slot4
    {
        get { return Slot4Property.GetValue(); }
        set { Slot4Property.SetValue(value); }
    }

    #endregion

    #region Slot5 Property 

    private readonly Property<GameObject> _privateSlot5Property = new Property<GameObject>();
    public Property<GameObject> Slot5Property
    {
        get { return _privateSlot5Property; }
    }

    public GameObject Slot5
    {
        get { return Slot5Property.GetValue(); }
        set { Slot5Property.SetValue(value); }
    }

    #endregion

    #region Slot6 Property 

    private readonly Property<GameObject> _privateSlot6Property = new Property<GameObject>();
    public Property<GameObject> Slot6Property
    {
        get { return _privateSlot6Property; }
    }

    public GameObject Slot6
    {
        get { return Slot6Property.GetValue(); }
        set { Slot6Property.SetValue(value); }
    }

    #endregion

    #region PreferedButtonGameObject Property 

    private readonly Property<GameObject> _privatePreferedButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> PreferedButtonGameObjectProperty
    {
        get { return _privatePreferedButtonGameObjectProperty; }
    }

    public GameObject PreferedButtonGameObject
    {
        get { return PreferedButtonGameObjectProperty.GetValue(); }
        set { PreferedButtonGameObjectProperty.SetValue(value); }
    }

    #endregion

    #region EngineeringWorksButtonGameObject Property 

    private readonly Property<GameObject> _privateEngineeringWorksButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> EngineeringWorksButtonGameObjectProperty
    {
        get { return _privateEngineeringWorksButtonGameObjectProperty; }
    }

    public GameObject EngineeringWorksButtonGameObject
    {
        get { return EngineeringWorksButtonGameObjectProperty.GetValue(); }
        set { EngineeringWorksButtonGameObjectProperty.SetValue(value); }
    }

    #endregion

    #region BoostsButtonGameObject Property 

    private readonly Property<GameObject> _privateBoostsButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> BoostsButtonGameObjectProperty
    {
        get { return _privateBoostsButtonGameObjectProperty; }
    }

    public GameObject BoostsButtonGameObject
    {
        get { return BoostsButtonGameObjectProperty.GetValue(); }
        set { BoostsButtonGameObjectProperty.SetValue(value); }
    }

    #endregion

    #region EventsButtonGameObject Property 

    private readonly Property<GameObject> _privateEventsButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> EventsButtonGameObjectProperty
    {
        get { return _privateEventsButtonGameObjectProperty; }
    }

    public GameObject EventsButtonGameObject
    {
        get { return EventsButtonGameObjectProperty.GetValue(); }
        set { EventsButtonGameObjectProperty.SetValue(value); }
    }

    #endregion

    #region RightButtonsPosition Property 

    private readonly Property<Vector3> _privateRightButtonsPositionProperty = new Property<Vector3>();
    public Property<Vector3> RightButtonsPositionProperty
    {
        get { return _privateRightButtonsPositionProperty; }
    }

    public Vector3 RightButtonsPosition
    {
        get { return RightButtonsPositionProperty.GetValue(); }
        set { RightButtonsPositionProperty.SetValue(value); }
    }

    #endregion

    #region NewsButtonPosition Property 

    private readonly Property<Vector3> _privateNewsButtonPositionProperty = new Property<Vector3>();
    public Property<Vector3> NewsButtonPositionProperty
    {
        get { return _privateNewsButtonPositionProperty; }
    }

    public Vector3 NewsButtonPosition
    {
        get { return NewsButtonPositionProperty.GetValue(); }
        set { NewsButtonPositionProperty.SetValue(value); }
    }

    #endregion

    #region RightTopLineButtonsPosition Property 

    private readonly Property<Vector3> _privateRightTopLineButtonsPositionProperty = new Property<Vector3>();
    public Property<Vector3> RightTopLineButtonsPositionProperty
    {
        get { return _privateRightTopLineButtonsPositionProperty; }
    }

    public Vector3 RightTopLineButtonsPosition
    {
        get { return RightTopLineButtonsPositionProperty.GetValue(); }
        set { RightTopLineButtonsPositionProperty.SetValue(value); }
    }

    #endregion

    #region RightBottomLineButtonsPosition Property 

    private readonly Property<Vector3> _privateRightBottomLineButtonsPositionProperty = new Property<Vector3>();
    public Property<Vector3> RightBottomLineButtonsPositionProperty
    {
        get { return _privateRightBottomLineButtonsPositionProperty; }
    }

    public Vector3 RightBottomLineButtonsPosition
    {
        get { return RightBottomLineButtonsPositionProperty.GetValue(); }
        set { RightBottomLineButtonsPositionProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Raised from UpdateDailyBonusData once data exists, so about once a second and also on each
    /// UpdateIsCityView call.
    /// </summary>
    public event EmptyHandler ChestUpdate;

    public void LoginBonusClick()
    {
        PanelManager.OpenDailyLoginBonusPanel();
    }

    public void NewsButtonClick()
    {
        PanelManager.OpenNews();
    }

    /// <summary>
    /// Plays Close and clears the opened flag, so the next ready-state refresh shows Ring again and
    /// a click can reopen.
    /// </summary>
    public void CloseChest()
    {
        PlayChestAnimation(ChestAnimationState.Close);
        _chestOpened = false;
    }

    /// <summary>
    /// Plays the sound on every click, then picks one of three cases. With over 0.2 seconds left
    /// and the chest not opened, it opens the daily bonus panel. With 0.2 or less and not opened,
    /// it plays Open, marks it opened and starts the one-pass timer. When already opened, it
    /// returns. For example, RemainingTime 0.1 with _chestOpened false fails the first test and
    /// passes the return check, so the chest opens.
    /// </summary>
    public void ChestClick()
    {
        SoundManager.Instance.PlaySoundByName("chest_open");
        if (_dailyBonus.RemainingTime > 0.2f && !_chestOpened)
        {
            PanelManager.OpenDailyBonusPanel();
        }
        else
        {
            // Reached when time is at most 0.2 or the chest is open; this returns for the opened
            // case, so a second click cannot start a second timer.
            if (_dailyBonus.RemainingTime > 0.2f || _chestOpened) return;
            PlayChestAnimation(ChestAnimationState.Open);
            _chestTimerCount = 1;
            _chestOpened = true;
            // The timer runs as a coroutine on the PanelManager instance.
            PanelManager.Instance.StartCoroutine(ChestPanelOpenTimer());
        }

    }

    /// <summary>
    /// Order matters: the scene and animator must be found before PlayChestAnimation(Close), and
    /// the login state is computed before the first bonus event arrives.
    /// </summary>
    public override void Init()
    {
        base.Init();
		Ngui.gui.LoadScreenPanel.VisibleChanged += LoadscreenVisibleChangedHandler;
        ViewSwitcher.Instance.Changed += ViewChangedHandler;
        CoreBase.Game.GameStarted += GameChangedHandler;
        CoreBase.Game.GameStopped += GameChangedHandler;
        PanelManager.Instance.PanelOpened += PanelChangedhandler;
        PanelManager.Instance.PanelClosed += PanelChangedhandler;
        CoreBase.Game.BuildingManager.BuildingModeChanged += BuildingModeChangedHandler;
        PanelManager.Instance.OutdoorFullscreenChanged += InstanceOnOutdoorFullscreenChangedHandler;
        CoreBase.Game.DailyBonusManager.DailyBonusUpdated += DailyBonusAddHandler;
        CoreBase.Game.DailyBonusManager.DailyLoginBonusAdded += DailyBonusManagerOnDailyLoginBonusAdded;
        CoreBase.Game.DailyBonusManager.DailyLoginBonusGetted += DailyBonusManagerOnDailyLoginBonusGetted;
        CoreBase.Game.NewsManager.NewsAdd += NewsAddHandler;
        CoreBase.Game.NewsManager.ReadedNewsUpdate += NewsAddHandler;
        CoreBase.Game.NewsManager.ReadAll += NewsAddHandler;
        TutorialManager.TutorialStarted += TutorialStartedHandler;
        TutorialManager.TutorialFinished += TutorialFinishedHandler;
        // GameObject.Find only returns active objects, so FishkaScene must be active when Init
        // runs; UpdateIsCityView may deactivate it later.
        _fishkaScene = GameObject.Find("FishkaScene");
        EventTriggerOffer = _fishkaScene.transform.FindChild("TriggerOffer").gameObject;
        TriggerOffer = _fishkaScene.transform.FindChild("TriggerOffer").gameObject;
        SpecialOffer = _fishkaScene.transform.FindChild("SpecialOffer").gameObject;
        PackageOffer = _fishkaScene.transform.FindChild("PackageOffer").gameObject;
        // Stays false until a DailyLoginBonusAdded event, so the login-bonus button starts hidden.
        _loginButtonEnabled = false;
        UpdateLoginButtonVisibleState();
        // Sets the news button visible with no conditions; later calls to UpdateIsCityView or
        // NewsAddHandler recompute it.
        UpdateNewsButtonVisibleState();
        var chest = _fishkaScene.transform.FindChild("chest").gameObject;
        _chestAnimator = chest.GetComponent<Animator>();
        // Also sets _curentState to Close before the refresh coroutine starts reading it.
        PlayChestAnimation(ChestAnimationState.Close);

        // Starts the endless one-second refresh loop.
        PanelManager.Instance.StartCoroutine(UpdateCoroutine());
        // Goes through the setter, and 0 plays no sound.
        ChangeScreenState = 0;
        ChestClickEffectColor = Color.black;
        NewsClickEffectEnable = false;
    }

    /// <summary>
    /// Shows the news button only when unread news exist; otherwise it stays hidden from
    /// TutorialStartedHandler.
    /// </summary>
    void TutorialFinishedHandler()
    {
        if (NewsCount > 0)
        {
            NewsButtonVisible = true;
        }
    }

    void TutorialStartedHandler()
    {
        NewsButtonVisible = false;
    }

    /// <summary>
    /// Keeps x and z, and sets y to 54 in fullscreen and 0 otherwise.
    /// </summary>
    public void UpdateRightTopButtons()
    {
        var vec = RightButtonsPosition;
        vec.y = IsFullscreen ? 54 : 0;

        RightButtonsPosition = vec;
    }

    /// <summary>
    /// The top line gets x -62 when the alliance help button is visible, 76 otherwise, and a fixed
    /// y of 230. The bottom line gets x -62 and y -115 in fullscreen, 85 otherwise.
    /// </summary>
    public void UpdateRightBottomButtons()
    {
        var vec = RightTopLineButtonsPosition;
        vec.x = Ngui.gui.AllianceHelpButton.Visible ? -62 : 76;
        vec.y = 230;

        RightTopLineButtonsPosition = vec;

        vec = RightBottomLineButtonsPosition;
        vec.x = -62;
        vec.y = IsFullscreen ? -115 : 85;

        RightBottomLineButtonsPosition = vec;
    }
    /// <summary>
    /// Uses y -390 when the login-bonus button shows and -289 when it does not. Hidden screen
    /// buttons override both: LoginBonusVisible true with ScreenButtonVisible false gives -130.
    /// </summary>
    public void UpdateLeftButtons()
    {
        var vec = NewsButtonPosition;
        vec.y = LoginBonusVisible ? -390 : -289;
	    if (!ScreenButtonVisible)
	    {
			vec.y = -130;
	    }

	    NewsButtonPosition = vec;
    }

    /// <summary>
    /// Shared by the news-added, read-update and read-all events. It sets visibility from the count
    /// alone, without checking view, building mode or tutorial.
    /// </summary>
    void NewsAddHandler()
    {
        NewsCount = CoreBase.Game.NewsStatusData.NotReadedCount;
        NewsButtonVisible = NewsCount > 0;
    }

    private void DailyBonusManagerOnDailyLoginBonusAdded(int id)
    {
        _loginButtonEnabled = true;
        UpdateLoginButtonVisibleState();
    }

    private void DailyBonusManagerOnDailyLoginBonusGetted(int v)
    {
        _loginButtonEnabled = false;
        UpdateLoginButtonVisibleState();
    }

    /// <summary>
    /// Runs on a one-second interval and never ends, so the countdown text and chest state lag the
    /// real time by up to a second.
    /// </summary>
    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            UpdateDailyBonusData();
            yield return new WaitForSeconds(1f);
        }
        // ReSharper disable once IteratorNeverReturns
    }

    /// <summary>
    /// The int counter is compared with 0.1f, so a count of 1 gives exactly one pass. After a
    /// one-second wait, if no panels are open and the view is the city, it opens the daily bonus
    /// panel and closes the chest unless the active panel is then a ChestPanel. Otherwise it clears
    /// the opened flag and rings, so the player can click again.
    /// </summary>
    IEnumerator ChestPanelOpenTimer()
    {
        while (_chestTimerCount > 0.1f)
        {
            yield return new WaitForSeconds(1f);
            if ((PanelManager.Instance.GetPanelsCount() == 0) && (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City))
            {
                PanelManager.OpenDailyBonusPanel();
                if (!(PanelManager.Instance.ActivePanel is ChestPanel))
                {
                    CloseChest();
                }
            }
            else
            {
                _chestOpened = false;
                PlayChestAnimation(ChestAnimationState.Ring);
            }
            _chestTimerCount--;
        }
    }

    /// <summary>
    /// The 0.5 threshold here differs from ChestClick's 0.2. At 0.3 seconds left the chest already
    /// rings and the time is hidden, but a click still opens the daily bonus panel instead of
    /// opening the chest.
    /// </summary>
    private void UpdateDailyBonusData()
    {
        if (_dailyBonus == null) return;
        DailyBonusTime = Helper.SecondsToString(_dailyBonus.RemainingTime, " ");
        if (ChestUpdate != null)
        {
            ChestUpdate.Invoke();
        }
        // Skipped while the state is Open, so an opened chest is not reset. A Ring state passes
        // again each second and replays "ring".
        if (_dailyBonus.RemainingTime < 0.5f && _curentState != ChestAnimationState.Open)
        {
            TimeVisibility = false;
            // Open is kept when a click opened the chest; otherwise the ready chest rings.
            if (_chestOpened)
            {
                PlayChestAnimation(ChestAnimationState.Open);
            }
            else
            {
                PlayChestAnimation(ChestAnimationState.Ring);
            }
        }
        else if (_dailyBonus.RemainingTime >= 0.5f)
        {
            TimeVisibility = true;
            PlayChestAnimation(ChestAnimationState.Close);
        }
    }

    /// <summary>
    /// Records the state even for Undefined, which plays nothing.
    /// </summary>
    private void PlayChestAnimation(ChestAnimationState state)
    {
        switch (state)
        {
            case ChestAnimationState.Open:
                _chestAnimator.Play("open");
                break;
            case ChestAnimationState.Close:
                _chestAnimator.Play("close");
                break;
            case ChestAnimationState.Ring:
                _chestAnimator.Play("ring");
                break;
        }
        _curentState = state;
    }

    /// <summary>
    /// New bonus data resets the opened flag, so the next ready state rings instead of staying
    /// open.
    /// </summary>
    private void DailyBonusAddHandler(DailyBonusData data)
    {
        _dailyBonus = data;
        _chestOpened = false;
    }

    /// <summary>
    /// The forced flag is not used; the left buttons and the right top group are repositioned for
    /// the new fullscreen state.
    /// </summary>
    private void InstanceOnOutdoorFullscreenChangedHandler(bool fullscreen, bool forced)
    {
        IsFullscreen = fullscreen;
        UpdateLeftButtons();
        UpdateRightTopButtons();
    }

    private void LoadscreenVisibleChangedHandler()
    {
        UpdateIsCityView();
    }

    private void GameChangedHandler()
    {
        UpdateIsCityView();
    }

    private void ViewChangedHandler()
    {
        UpdateIsCityView();
    }

    /// <summary>
    /// Subscribed to panel open and close in Init, but takes no action.
    /// </summary>
    private void PanelChangedhandler(DynamicControl v)
    {
    }

    private void BuildingModeChangedHandler(bool v)
    {
        UpdateIsCityView();
    }

    /// <summary>
    /// Returns early until the game and PanelManager exist. FishkaVisible is set before
    /// ChestVisible because ChestVisible reads it, and UpdateLeftButtons runs after
    /// ScreenButtonVisible and LoginBonusVisible are final. It ends with a daily-bonus refresh so
    /// the chest state matches at once, without waiting for the coroutine.
    /// </summary>
    private void UpdateIsCityView()
    {
        if (CoreBase.Game == null) return;
        if (PanelManager.Instance == null) return;
        ScreenButtonVisible = !CoreBase.Game.BuildingManager.IsBuildingMode && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && CoreBase.Game.IsStarted;
        NewsButtonVisible = !CoreBase.Game.BuildingManager.IsBuildingMode && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && CoreBase.Game.IsStarted && NewsCount > 0;
        Ngui.gui.BankPanelHelper.UpdateVisibleState();
        UpdateLoginButtonVisibleState();
        FishkaVisible = ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && CoreBase.Game.IsStarted;
        ChestVisible = !CoreBase.Game.BuildingManager.IsBuildingMode && FishkaVisible;
        Ngui.gui.MapButton.UpdateVisibility();
        _fishkaScene.SetActive(FishkaVisible);
        UpdateLeftButtons();
        UpdateDailyBonusData();
    }


    /// <summary>
    /// Shown only while a login bonus is pending, outside building mode, in city view, with the
    /// game started; the news button is then repositioned to match.
    /// </summary>
    private void UpdateLoginButtonVisibleState()
    {
        LoginBonusVisible = _loginButtonEnabled && !CoreBase.Game.BuildingManager.IsBuildingMode && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && CoreBase.Game.IsStarted;
        UpdateLeftButtons();
    }

    /// <summary>
    /// Sets visible with no conditions and is called only from Init.
    /// </summary>
    private void UpdateNewsButtonVisibleState()
    {
        NewsButtonVisible = true;
    }

    /// <summary>
    /// Brightens the chest effect while pressed; ChestClickEnd returns it to the black set in Init.
    /// </summary>
    public void ChestClickStart()
    {
        ChestClickEffectColor = new Color(0.12f, 0.12f, 0.12f);
    }
    public void ChestClickEnd()
    {
        ChestClickEffectColor = Color.black;
    }

    /// <summary>
    /// The effect stays on until NewsButtonClickEnd, and Init starts it off.
    /// </summary>
    public void NewsButtonClickStart()
    {
        NewsClickEffectEnable = true;
    }

    public void NewsButtonClickEnd()
    {
        NewsClickEffectEnable = false;
    }
}
