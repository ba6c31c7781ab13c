/*
 * Runs a quest-based tutorial. Activate rebuilds an ordered list of TutorialStage objects and
 * relays events from panels, the building, research, unit and march queues, mail and the view
 * switcher through this component's own instance events. It then starts the first stage whose
 * quest is still open. Stages subscribe to those relayed events for their individual steps and
 * call NextStage through Finish to pass control forward, while stageCounter tracks the running
 * index. ForceTutorialFinished records whether the tutorial is holding the player; while it is
 * false the active advisor is not updated and the notifications widget is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using NetworkManager;
    
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set true only when StartTutorial finds a stage to run; cleared when NextStage runs out of
    /// stages, when StartTutorial finds none, or when the game stops.
    /// </summary>
    private bool _isTutorialActive;
    public BuildingView buildingOnWatch;
    public const int VIP_QUEST_ID = 986;

    /// <summary>
    /// Ticked from Update and replaced only through SetActiveAdvisor.
    /// </summary>
    private IAdvisor activeAdvisor;
    
    /// <summary>
    /// Starts true, so before Activate runs the tutorial counts as finished and the active advisor
    /// is updated every frame.
    /// </summary>
    private bool _forceTutorialFinished = true;

    /// <summary>
    /// Static, created once when the class is first used, and shared by every instance of this
    /// component.
    /// </summary>
    public static BuildAdvisor BuildAdvisor = new BuildAdvisor(); 
    public static TrainAdvisor TrainAdvisor = new TrainAdvisor();
    public static BuildingMultiUpgradeAdvisor BuildingMultiUpgradeAdvisor = new BuildingMultiUpgradeAdvisor();
    public static ResearchAdvisor ResearchAdvisor = new ResearchAdvisor();

    /// <summary>
    /// ClearEvents never touches these two static events, so their subscribers persist across
    /// Activate calls; only the instance events below are wiped.
    /// </summary>
    public static event EmptyHandler TutorialFinished;
    public static event EmptyHandler TutorialStarted;
    public event ParameterHandler<DynamicControl> PanelOpened;
    public event ParameterHandler<DynamicControl> PanelClosed;
    public event Parameter3Handler<UpdateTypes, int, List<string>> BuildQueueChanged;
    public event Parameter2Handler<UpdateTypes, List<string>> ResearchQueueChanged;
    public event Parameter3Handler<UpdateTypes, int, List<string>> UnitsQueueChanged;
    public event ParameterHandler<Data.MailReportEventData> MailAdd;
    public event Parameter3Handler<UpdateTypes, int, List<string>> MarchQueueChanged;
    public event EmptyHandler ViewChanged;

    public static TutorialManager Instance { get; private set; }
    public bool ForceTutorialFinished {
        get {
            return _forceTutorialFinished;
        }
        private set {
            // TutorialFinished is raised only on a false-to-true change; setting true twice, or
            // setting false, raises nothing.
            if ( _forceTutorialFinished != value && value && TutorialFinished != null)
                TutorialFinished();
            _forceTutorialFinished = value;
            // The notifications widget follows the flag, so it stays hidden for as long as the
            // tutorial holds the player.
            Ngui.gui.NotificationsWidget.Visible = _forceTutorialFinished;
        }
    }
    public bool IsTutorialActive { get { return _isTutorialActive; } }

    /// <summary>
    /// Each Internal handler is what this component subscribes to a game source, and each forwards
    /// to the matching instance event, so ClearEvents can drop stage subscribers without touching
    /// the source subscriptions.
    /// </summary>
    void InternalPanelOpenedHandler(DynamicControl panel)
    {
        if (PanelOpened != null)
            PanelOpened(panel);
    }

    void InternalPanelClosedHandler(DynamicControl panel)
    {
        if (PanelClosed != null)
            PanelClosed(panel);
    }

    private void InternalBuildQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (BuildQueueChanged != null)
            BuildQueueChanged(type, cityId, list);
    }

    private void InternalResearchQueueChangedHandler(UpdateTypes type, List<string> list)
    {
        if (ResearchQueueChanged != null)
            ResearchQueueChanged(type, list);
    }

    private void InternalUnitsQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (UnitsQueueChanged != null)
            UnitsQueueChanged(type, cityId, list);
    }

    private void InternalViewChangedHandler()
    {
        if (ViewChanged != null)
            ViewChanged();
    }

    private void InternalMailAddHandler(Data.MailReportEventData data)
    {
        if (MailAdd != null)
            MailAdd(data);
    }

    private void InternalMarchQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (MarchQueueChanged != null)
            MarchQueueChanged(type, cityId, list);
    }

    /// <summary>
    /// Every relay and stage subscription is dropped, and ForceTutorialFinished goes false, which
    /// also stops advisor updates until Check or StartTutorial sets it true again.
    /// </summary>
    private void GameStoppedHandler()
    {
        UnsubscribeEvents();

        ForceTutorialFinished = false;
        _isTutorialActive = false;
    }
    #region Unity Methods

    void Awake()
    {
        // Stages reach the manager only through Instance, so this must run before any stage code
        // does; a second TutorialManager would overwrite it.
        Instance = this;
    }

    public void SetActiveAdvisor(IAdvisor advisor)
    {
        // Start runs immediately on assignment; passing null leaves Update with no advisor to
        // tick.
        activeAdvisor = advisor;
        if (activeAdvisor != null)
            activeAdvisor.Start();
    }

    void Update()
    {
        // Advisors run only while the tutorial is not holding the player.
        if (!ForceTutorialFinished)
            return;

        if (activeAdvisor != null)
            activeAdvisor.UpdateAdvisor();
    }

    #endregion

    #region Private Methods
    
    /// <summary>
    /// Sets ForceTutorialFinished false as soon as any stage's Check returns true and stops
    /// looking; it becomes true only when every stage returns false. With the base Check, one
    /// unclosed quest is enough to keep the tutorial in control.
    /// </summary>
    public void Check()
    {
        foreach (var stage in Stages)
        {
            if (stage.Check())
            {
                ForceTutorialFinished = false;
                return;
            }
        }

        ForceTutorialFinished = true;
    }

    private List<TutorialStage> Stages = new List<TutorialStage>();
    private int stageCounter = -1;

    /// <summary>
    /// The order here is the run order: StartTutorial and NextStage walk this list by index, and
    /// the last entry is the one whose Finish ends the tutorial.
    /// </summary>
    private void FillStages()
    {
        Stages.Add(new BuildFarmTutorialStage());
        Stages.Add(new BuildLumberMillTutorialStage());
        Stages.Add(new StartResearchTutorialStage());
        Stages.Add(new BuildQuarryTutorialStage());
        Stages.Add(new BuildMineTutorialStage());
        Stages.Add(new BuildBarracksTutorialStage());
        Stages.Add(new TrainUnitsTutorialStage());
        Stages.Add(new SendMarchTutoiralStage());
        Stages.Add(new ViewReportTutorialStage());
        Stages.Add(new VipTutorialStage());
    }
     
    private void PrepareEvents()
    {
        // Removing each handler before adding it keeps exactly one subscription per source when
        // Activate runs more than once.
        PanelManager.Instance.PanelOpened -= InternalPanelOpenedHandler;
        PanelManager.Instance.PanelOpened += InternalPanelOpenedHandler;

        PanelManager.Instance.PanelClosed -= InternalPanelClosedHandler;
        PanelManager.Instance.PanelClosed += InternalPanelClosedHandler;

        CoreBase.Game.BuildingManager.QueueChanged -= InternalBuildQueueChangedHandler;
        CoreBase.Game.BuildingManager.QueueChanged += InternalBuildQueueChangedHandler;

        ViewSwitcher.Instance.Changed -= InternalViewChangedHandler;
        ViewSwitcher.Instance.Changed += InternalViewChangedHandler;

        CoreBase.Game.ResearchManager.QueueChanged -= InternalResearchQueueChangedHandler;
        CoreBase.Game.ResearchManager.QueueChanged += InternalResearchQueueChangedHandler;

        CoreBase.Game.UnitsManager.QueueChanged -= InternalUnitsQueueChangedHandler;
        CoreBase.Game.UnitsManager.QueueChanged += InternalUnitsQueueChangedHandler;

        CoreBase.Server.Mail.MailAdd -= InternalMailAddHandler;
        CoreBase.Server.Mail.MailAdd += InternalMailAddHandler;

        CoreBase.Game.MarchManager.QueueChanged -= InternalMarchQueueChangedHandler;
        CoreBase.Game.MarchManager.QueueChanged += InternalMarchQueueChangedHandler;

        CoreBase.Game.GameStopped -= GameStoppedHandler;
        CoreBase.Game.GameStopped += GameStoppedHandler;

        // ClearEvents runs last, before StartTutorial, so stage subscribers left from an earlier
        // run are dropped while the stage started next can still subscribe.
        ClearEvents();
    }

    private void UnsubscribeEvents()
    {
        PanelManager.Instance.PanelOpened -= InternalPanelOpenedHandler;
        PanelManager.Instance.PanelClosed -= InternalPanelClosedHandler;

        CoreBase.Game.BuildingManager.QueueChanged -= InternalBuildQueueChangedHandler;

        ViewSwitcher.Instance.Changed -= InternalViewChangedHandler;

        CoreBase.Game.ResearchManager.QueueChanged -= InternalResearchQueueChangedHandler;

        CoreBase.Game.UnitsManager.QueueChanged -= InternalUnitsQueueChangedHandler;

        CoreBase.Server.Mail.MailAdd -= InternalMailAddHandler;

        CoreBase.Game.MarchManager.QueueChanged -= InternalMarchQueueChangedHandler;

        CoreBase.Game.GameStopped -= GameStoppedHandler;

        ClearEvents();
    }

    /// <summary>
    /// Every stage-facing event is reset here, so no subscriber outlives a call to ClearEvents.
    /// </summary>
    private void ClearEvents()
    {
        PanelOpened = null;
        PanelClosed = null;
        BuildQueueChanged = null;
        ResearchQueueChanged = null;
        UnitsQueueChanged = null;
        MailAdd = null;
        MarchQueueChanged = null;
        ViewChanged = null;
    }
    #endregion

    #region Public Methods
    public void Activate()
    {
        // Stages are rebuilt from scratch, so stage objects from a previous activation, and any
        // state they hold, are discarded.
        Stages.Clear();
        Ngui.gui.InputBlockerPanel.ClearActions();

        TutorialScreenManager.ClearActiveScreens();

        FillStages();
        PrepareEvents();
        // Check runs before StartTutorial to set ForceTutorialFinished from the quests' current
        // state; when every stage is done it turns true here, and TutorialFinished fires if it was
        // false.
        Check();
        StartTutorial();
    }

    private void StartTutorial()
    {
        CoreBase.Server.Game.SendGameStep(6);
        // The hero-level hook is removed first so a repeated start cannot subscribe it twice; it
        // is added back only when a stage takes control.
        Ngui.gui.NewHeroLevel.VisibleChanged -= HeroLevelPanelShowed;

        // stageCounter is raised before each stage's CheckAndRun, so it ends on the index of the
        // stage that took control: with the first two quests closed and the third open, it ends at
        // 2.
        stageCounter = -1; 
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
        foreach (var stage in Stages)
        {
            stageCounter++;
            if (stage.CheckAndRun())
            {
                if (TutorialStarted != null)
                    TutorialStarted();
                ForceTutorialFinished = false;
                _isTutorialActive = true;
                Ngui.gui.NewHeroLevel.VisibleChanged += HeroLevelPanelShowed;
                return;
            }
        }

        // No stage took control, so relay subscriptions are dropped and the tutorial is marked
        // finished.
        UnsubscribeEvents();

        ForceTutorialFinished = true;
        _isTutorialActive = false;
    }

    /// <summary>
    /// Runs the first later stage whose CheckAndRun returns true; when the last stage already ran,
    /// or every remaining stage returns false, the tutorial ends.
    /// </summary>
    public void NextStage()
    {
        // Example: with ten stages and stageCounter 3, indices 4 through 9 are tried and the
        // counter stops on the one that returns true; with stageCounter already 9 the loop is
        // skipped.
        if (stageCounter < Stages.Count - 1)
        {
            for (int i = stageCounter + 1; i < Stages.Count; i++)
            {
                stageCounter++;
                if (Stages[i].CheckAndRun())
                    return;
            }
        }

        // Final branch: no stage is left to run, so the hero-level hook is removed and the
        // tutorial is closed.
        Ngui.gui.NewHeroLevel.VisibleChanged -= HeroLevelPanelShowed;
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
        ForceTutorialFinished = true;
        _isTutorialActive = false;
    }

    /// <summary>
    /// Fires on each visibility change of the hero-level panel while a stage runs. Any pending wait
    /// is stopped first. When the panel is shown, input is blocked and the spotlight is placed one
    /// frame later in HeroLevelPanelShowedWaiter; when it is hidden, the forced screen is released.
    /// </summary>
    private void HeroLevelPanelShowed()
    {
        Helper.StopWait("TutorialManaer.HeroLevelPanelShowedWaiter");

        if (Ngui.gui.NewHeroLevel.Visible)
        {
            TutorialScreenManager.ForceShow(TutorialScreenManager.TransparentSolidBlockedScreen);
            Helper.Wait1Frame(HeroLevelPanelShowedWaiter, null);
        }
        else
        {
            TutorialScreenManager.UnlockForceScreen();
        }
    }

    private void HeroLevelPanelShowedWaiter()
    {
        if (Ngui.gui.NewHeroLevel.Visible)
        {
            UIWidget targetWidget = null;
            // WideButton is targeted when WideVisible is set and HighButton otherwise; a missing
            // button or widget reports an error and returns without showing the spotlight.
            if (Ngui.gui.NewHeroLevel.WideVisible)
            {
                if (Ngui.gui.NewHeroLevel.WideButton == null)
                {
                    TutorialHelper.ErrorHandler("Can't find wide button GO on HeroLevelPanel");
                    return;
                }
                targetWidget = Ngui.gui.NewHeroLevel.WideButton.GetComponent<UIWidget>();
            }
            else
            {
                if (Ngui.gui.NewHeroLevel.HighButton == null)
                {
                    TutorialHelper.ErrorHandler("Can't find high button GO on HeroLevelPanel");
                    return;
                }
                targetWidget = Ngui.gui.NewHeroLevel.HighButton.GetComponent<UIWidget>();
            }

            if (targetWidget == null)
            {
                TutorialHelper.ErrorHandler("Can't find button on HeroLevelPanel");
                return;
            }

            // The widget's viewport rectangle positions the NewHeroLevelScreen spotlight, and the
            // button's game object becomes its target.
            Vector4 viewportPos = TutorialHelper.GetViewportPosFromWidget(targetWidget);

            TutorialScreenManager.NewHeroLevelScreen.UpdatePosition(viewportPos);
            TutorialScreenManager.NewHeroLevelScreen.UpdateTargetGameObject(targetWidget.gameObject);

            TutorialScreenManager.ForceShow(TutorialScreenManager.NewHeroLevelScreen);
        }
        else
        {
            // The panel was hidden again during the one-frame wait, so the forced screen is
            // released.
            TutorialScreenManager.UnlockForceScreen();
        }
    }
    #endregion
}
