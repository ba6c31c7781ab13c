/*
 * Walks the player through quest 1: a greeting, a build-farm dialog, building a farm in a resource
 * slot, a free speed-up and claiming the reward, with a dialog before most steps. As in the
 * barracks stage, each handler detaches itself from its TutorialManager event and attaches the
 * next, so screens follow a fixed order and each step runs once. Each dialog takes the next step
 * as its Go On callback, and the shaded screen is shown before the following focus. _data links
 * the building panel step to the build request and the later building lookup.
 */
using UnityEngine;
using DictionaryInfo;
using System.Collections.Generic;
using NetworkManager;

public class BuildFarmTutorialStage : TutorialStage
{
    /// <summary>
    /// Set from the build panel in FocusOnBuildForResourcesBtn; it gives BuildFarm and
    /// ShowProgressBlock the city, building and placement ids, and while it is null BuildFarm sends
    /// nothing.
    /// </summary>
    private PanelData _data;
    public override int QuestId
    {
        get
        {
            return 1;
        }
    }

    public override bool IsTaskInProgress
    {
        get
        {
            // Any entry in the current city's build queue counts, whatever building it is for.
            return CoreBase.Game.User.CurrentCity.BuildingsQueue.Count > 0;
        }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();
        // The greeting comes first; its Start button calls BuildFramDialog, which shows the
        // build-farm dialog.
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N1_1Greeting, Language.Common.Start, BuildFramDialog);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Food);
        // Resumes at a running build: the next queue change, such as the boost completing it,
        // leads to the reward dialog.
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
    }

    public override void StartRewardSteps()
    {
        base.StartRewardSteps();
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void BuildFramDialog()
    {
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N2_1BuildFarm, Language.Common.GoOn, FocusOnEmptyBuildingSlot);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FocusOnEmptyBuildingSlot()
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        // Points at an empty resource-type slot; tapping it opens the building store, which
        // FocusOnFarmInBuildingsPanel handles.
        TutorialHelper.FocusOnEmptyBuildingSlotOfType(PlacementType.Resource);
        TutorialManager.Instance.PanelOpened += FocusOnFarmInBuildingsPanel;
    }

    private void FocusOnFarmInBuildingsPanel(DynamicControl panel)
    {
        // The shaded screen is shown again before the next focus, as in the other steps that
        // follow a panel change.
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        TutorialManager.Instance.PanelOpened -= FocusOnFarmInBuildingsPanel;
        TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Food);
        TutorialManager.Instance.PanelOpened += FocusOnBuildForResourcesBtn;
    }

    private void FocusOnBuildForResourcesBtn(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildForResourcesBtn;
        _data = panel.Data;
        // Makes BuildFarm the fake action for the highlighted button; BuildFarm resets it to null
        // when it runs.
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildFarm);
        TutorialHelper.FocusOnBuildForResourcesButton(panel);
    }

    private void BuildFarm()
    {
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(null);
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        // Without captured panel data there is nothing to build, and no queue handler is attached
        // either.
        if (_data != null)
        {
            CoreBase.Server.Building.Build(_data.CityId, _data.Get<DictionaryInfo.Building>("building").Id, _data.PlacementId, 1, Braredex.Vikings.Server.API.Dictionary.ObtainType.CashPurchase);
            // The lookup in ShowProgressBlock needs the building to exist, so the chain waits for
            // the server's queue update.
            TutorialManager.Instance.BuildQueueChanged += ShowProgressBlock;
        }
    }

    private void ShowProgressBlock(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= ShowProgressBlock;
        // Finds the new building by the saved placement and city and opens its panel for the
        // progress block.
        Data.BuildingData buildingData = DataHelper.GetBuildingByPlacementId(_data.PlacementId, _data.CityId);
        PanelManager.OpenBuildingPanel(buildingData);
        TutorialManager.Instance.PanelOpened += ShowFreeBuildingBoostDialog;
    }

    private void ShowFreeBuildingBoostDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowFreeBuildingBoostDialog;
        // Attached before the dialog is shown, so a queue change that arrives while the dialog is
        // still open also leads to FocusOnQuestButton.
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N2_12SpeedUpFarmConstructionForFree, Language.Common.GoOn, () =>
        {
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            TutorialHelper.FocusOnFreeBoostButtonInBuildingProgressBlock(panel);
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FocusOnQuestButton(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= FocusOnQuestButton;
        // The reward dialog comes first; only its Go On callback highlights the quest button and
        // waits for the quest panel.
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N2_16TakeYourReward, Language.Common.GoOn, () =>
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        // After the reward is taken, the action clears itself, shows the recommended-quests
        // dialog, and that dialog's Go On calls Finish, so the stage ends only after both.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N2_23CompleteRecommendedQuests, Language.Common.GoOn, () =>
            {
                TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                Finish();
            });
            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }
}
