/*
 * Walks the player through three building quests, one stage class each (quest ids 2, 3 and 4), for
 * the Wood, Stone and Metal building types. Each stage is a chain of private handlers. Every
 * handler removes itself from the TutorialManager event that called it, subscribes the next
 * handler, and highlights a control through TutorialHelper. The chain runs from the quest button
 * to the quest list item, the start-quest button, an empty Resource slot once a panel closes, the
 * building in the store panel, and the build-for-resources button, whose tap sends a tutorial
 * build request. A build-queue change then opens the building panel on its free boost, and the
 * next change leads to the quest button and the reward button, whose action ends in Finish. The
 * only state carried between handlers is the _data field taken from the store panel.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;
using NetworkManager;

/// <summary>
/// Quest 2 stage for the Wood building; unlike the other two stages it shows a dialog before the
/// free boost step and another one before Finish.
/// </summary>
public class BuildLumberMillTutorialStage : TutorialStage
{
    /// <summary>
    /// Panel data of the store panel, captured in FocusOnBuildForResourcesBtn; it stays null until
    /// then, and BuildLumberMill and ShowProgressBlock read its city id, placement id and
    /// "building" entry from it.
    /// </summary>
    private PanelData _data;

    public override int QuestId
    {
        get { return 2; }
    }

    /// <summary>
    /// Counts any queued building in the current city, so a queue with one entry of any type reads
    /// as in progress.
    /// </summary>
    public override bool IsTaskInProgress
    {
        get { return CoreBase.Game.User.CurrentCity.BuildingsQueue.Count > 0; }
    }

    /// <summary>
    /// If the quest list is already the active panel, the first step runs at once with that panel;
    /// otherwise the quest button is highlighted and the first step waits for the next PanelOpened.
    /// </summary>
    public override void StartTaskSteps()
    {
        base.StartTaskSteps();

        var currentPanel = PanelManager.Instance.ActivePanel;
        if (currentPanel is QuestListPanel)
        {
            FocusOnBuildLumberQuest(currentPanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnBuildLumberQuest;
        }
    }

    /// <summary>
    /// Resumes a build that is already queued: highlights the Wood building's free boost widget,
    /// then waits for the next build-queue change to move on to the reward.
    /// </summary>
    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Wood);
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
    }

    /// <summary>
    /// Entry point when only the reward is left: the quest button is highlighted and the next
    /// opened panel is handled as the list that holds the reward.
    /// </summary>
    public override void StartRewardSteps()
    {
        base.StartRewardSteps();
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    #region Steps

    /// <summary>
    /// The next step is subscribed before the highlight, so the next PanelOpened goes to
    /// FocusOnStartQuestButton.
    /// </summary>
    private void FocusOnBuildLumberQuest(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildLumberQuest;
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialHelper.FocusOnQuestListItem(panel, QuestId);
    }

    private void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        // Waits for a panel to close rather than open, so the empty slot is highlighted only after
        // the quest panel is gone.
        TutorialManager.Instance.PanelClosed += FocusOnEmptyBuildingSlot;
    }

    private void FocusOnEmptyBuildingSlot(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= FocusOnEmptyBuildingSlot;
        TutorialHelper.FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType.Resource);
        TutorialManager.Instance.PanelOpened += FocusOnLumberMillInBuildingsPanel;
    }

    private void FocusOnLumberMillInBuildingsPanel(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnLumberMillInBuildingsPanel;
        TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Wood);
        TutorialManager.Instance.PanelOpened += FocusOnBuildForResourcesBtn;
    }

    private void FocusOnBuildForResourcesBtn(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildForResourcesBtn;
        // The store panel's data is kept for the build request, which is sent later, when the
        // button is tapped.
        _data = panel.Data;
        // BuildLumberMill is registered as the force-arrow screen's fake action; it clears that
        // registration on its first run, so only one build request goes out.
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildLumberMill);
        TutorialHelper.FocusOnBuildForResourcesButton(panel);
    }

    private void BuildLumberMill()
    {
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(null);
        // With no captured data, nothing is sent and no further handler is subscribed, so the
        // chain stops here.
        if (_data != null)
        {
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            // The building id comes from the "building" entry of the captured panel data, and the
            // request is tagged with ObtainType.Tutorial.
            CoreBase.Server.Building.Build(_data.CityId, _data.Get<DictionaryInfo.Building>("building").Id,
                _data.PlacementId, 1, Braredex.Vikings.Server.API.Dictionary.ObtainType.Tutorial);
            // The first build-queue change after the request moves the chain on; ShowProgressBlock
            // is subscribed only here, so _data is non-null when it runs.
            TutorialManager.Instance.BuildQueueChanged += ShowProgressBlock;
        }
    }

    private void ShowProgressBlock(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= ShowProgressBlock;
        // Looks up the building at the captured placement in the captured city and opens its
        // panel; the next opened panel is then treated as that building panel.
        var buildingData = DataHelper.GetBuildingByPlacementId(_data.PlacementId, _data.CityId);
        PanelManager.OpenBuildingPanel(buildingData);
        TutorialManager.Instance.PanelOpened += ShowFreeBuildingBoostDialog;
    }

    private void ShowFreeBuildingBoostDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowFreeBuildingBoostDialog;
        // Subscribed before the dialog is shown, so a build-queue change moves on to the reward
        // step even while the dialog is still up.
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;

        // The continue action shades the screen again and then highlights the free boost button of
        // the panel received by this handler.
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N3_14SpeedUpLumberConstructionForFree,
            Language.Common.GoOn,
            () =>
            {
                TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                TutorialHelper.FocusOnFreeBoostButtonInBuildingProgressBlock(panel);
            });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }
    #endregion
    
    #region Finish
    /// <summary>
    /// Reached on the next build-queue change, either from the in-progress entry point or from the
    /// boost step; it highlights the quest button and waits for the quest list to open.
    /// </summary>
    private void FocusOnQuestButton(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= FocusOnQuestButton;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }
    
    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        // The additional action is set before the highlight and clears itself on its first run, so
        // the closing dialog is shown once.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);

            // Finish is called only from this dialog's continue action, after the screen has been
            // shaded again.
            TutorialScreenManager.DialogTutorialScreen.Update(
                Language.Tutorial.N3_23ComplimentNowThereIsLumber, Language.Common.GoOn, () =>
                {
                    TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                    Finish();
                });
            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }
    #endregion
}

/// <summary>
/// Quest 3 stage for the Stone building; it runs the same handler chain as the Wood stage but has
/// no dialogs: the boost step highlights directly, and the reward tap calls Finish.
/// </summary>
public class BuildQuarryTutorialStage : TutorialStage
{
    private PanelData _data;

    public override int QuestId
    {
        get { return 3; }
    }

    public override bool IsTaskInProgress
    {
        // Any entry in the current city's building queue counts as in progress, whatever its type.
        get { return CoreBase.Game.User.CurrentCity.BuildingsQueue.Count > 0; }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();

        // Starts at once when the quest list is already open; otherwise it highlights the quest
        // button and waits for a PanelOpened.
        var currentPanel = PanelManager.Instance.ActivePanel;
        if (currentPanel is QuestListPanel)
        {
            FocusOnBuildQuarryQuest(currentPanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnBuildQuarryQuest;
        }
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Stone);
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
    }

    public override void StartRewardSteps()
    {
        base.StartRewardSteps();
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    #region Steps

    private void FocusOnBuildQuarryQuest(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildQuarryQuest;
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialHelper.FocusOnQuestListItem(panel, QuestId);
    }

    private void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        // Moves on when a panel closes, which is when the empty Resource slot is highlighted.
        TutorialManager.Instance.PanelClosed += FocusOnEmptyBuildingSlot;
    }

    private void FocusOnEmptyBuildingSlot(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= FocusOnEmptyBuildingSlot;
        TutorialHelper.FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType.Resource);
        TutorialManager.Instance.PanelOpened += FocusOnQuarryInBuildingsPanel;
    }

    private void FocusOnQuarryInBuildingsPanel(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnQuarryInBuildingsPanel;
        TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Stone);
        TutorialManager.Instance.PanelOpened += FocusOnBuildForResourcesBtn;
    }

    private void FocusOnBuildForResourcesBtn(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildForResourcesBtn;
        // Keeps the store panel's data for BuildQuarry, which needs its city id, placement id and
        // building entry.
        _data = panel.Data;
        // BuildQuarry clears this fake action as soon as it runs, so one tap sends one request.
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildQuarry);
        TutorialHelper.FocusOnBuildForResourcesButton(panel);
    }

    private void BuildQuarry()
    {
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(null);
        // The shaded screen is shown before the null check here, so it appears whether or not a
        // request is sent.
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        if (_data != null)
        {
            CoreBase.Server.Building.Build(_data.CityId, _data.Get<DictionaryInfo.Building>("building").Id,
                _data.PlacementId, 1, Braredex.Vikings.Server.API.Dictionary.ObtainType.Tutorial);
            // ShowProgressBlock is subscribed only after a request is sent, so its use of _data
            // never sees null.
            TutorialManager.Instance.BuildQueueChanged += ShowProgressBlock;
        }
    }

    private void ShowProgressBlock(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= ShowProgressBlock;
        var buildingData = DataHelper.GetBuildingByPlacementId(_data.PlacementId, _data.CityId);
        PanelManager.OpenBuildingPanel(buildingData);
        TutorialManager.Instance.PanelOpened += ShowFreeBuildingBoostDialog;
    }

    private void ShowFreeBuildingBoostDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowFreeBuildingBoostDialog;
        // The quest-button step is subscribed before the boost highlight, so the next build-queue
        // change leads to the reward.
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
        TutorialHelper.FocusOnFreeBoostButtonInBuildingProgressBlock(panel);
    }

    #endregion

    #region Finish

    private void FocusOnQuestButton(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= FocusOnQuestButton;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        // The action clears itself before calling Finish, so Finish runs once per registration.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            Finish();
        });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }

    #endregion
}

/// <summary>
/// Quest 4 stage for the Metal building, with the same handler chain as the Stone stage and no
/// dialogs.
/// </summary>
public class BuildMineTutorialStage : TutorialStage
{
    private PanelData _data;

    public override int QuestId
    {
        get { return 4; }
    }

    public override bool IsTaskInProgress
    {
        get { return CoreBase.Game.User.CurrentCity.BuildingsQueue.Count > 0; }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();

        // A quest list that is already open is used at once; otherwise the quest button is
        // highlighted and the stage waits for the list to open.
        var currentPanel = PanelManager.Instance.ActivePanel;
        if (currentPanel is QuestListPanel)
        {
            FocusOnBuildMineQuest(currentPanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnBuildMineQuest;
        }
    }

    public override void StartTaskInProgressSteps()
    {
        // Highlights the Metal free boost widget and waits for the next build-queue change to
        // reach the reward step.
        TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Metal);
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
    }

    public override void StartRewardSteps()
    {
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    #region Steps

    private void FocusOnBuildMineQuest(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildMineQuest;
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialHelper.FocusOnQuestListItem(panel, QuestId);
    }

    private void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        TutorialManager.Instance.PanelClosed += FocusOnEmptyBuildingSlot;
    }

    private void FocusOnEmptyBuildingSlot(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= FocusOnEmptyBuildingSlot;
        TutorialHelper.FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType.Resource);
        TutorialManager.Instance.PanelOpened += FocusOnMineInBuildingsPanel;
    }

    private void FocusOnMineInBuildingsPanel(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnMineInBuildingsPanel;
        TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Metal);
        TutorialManager.Instance.PanelOpened += FocusOnBuildForResourcesBtn;
    }

    private void FocusOnBuildForResourcesBtn(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildForResourcesBtn;
        // The captured store data supplies the city, placement and building id for the request in
        // BuildMine.
        _data = panel.Data;
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildMine);
        TutorialHelper.FocusOnBuildForResourcesButton(panel);
    }

    private void BuildMine()
    {
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(null);
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        // Nothing is sent and the chain stops when no store data was captured.
        if (_data != null)
        {
            CoreBase.Server.Building.Build(_data.CityId, _data.Get<DictionaryInfo.Building>("building").Id,
                _data.PlacementId, 1, Braredex.Vikings.Server.API.Dictionary.ObtainType.Tutorial);
            TutorialManager.Instance.BuildQueueChanged += ShowProgressBlock;
        }
    }

    private void ShowProgressBlock(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= ShowProgressBlock;
        // Opens the panel of the building now at the captured placement; the next opened panel is
        // used for the free boost highlight.
        var buildingData = DataHelper.GetBuildingByPlacementId(_data.PlacementId, _data.CityId);
        PanelManager.OpenBuildingPanel(buildingData);
        TutorialManager.Instance.PanelOpened += ShowFreeBuildingBoostDialog;
    }

    private void ShowFreeBuildingBoostDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowFreeBuildingBoostDialog;
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
        TutorialHelper.FocusOnFreeBoostButtonInBuildingProgressBlock(panel);
    }

    #endregion

    #region Finish

    private void FocusOnQuestButton(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= FocusOnQuestButton;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        // The reward tap runs this action once: it removes itself and then completes the stage
        // with Finish.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            Finish();
        });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }

    #endregion
}
