/*
 * Guides the player through quest 5: opening the quest, building a barracks in a residential slot,
 * using the free speed-up and claiming the reward. Each step is a handler that detaches itself
 * from a TutorialManager event (PanelOpened, PanelClosed or BuildQueueChanged) and attaches the
 * next one, so the chain advances once per event and the order of handlers is the order of
 * screens. The three overridable entry points start the chain at its beginning, at the running
 * build, or at the reward. _data carries the building panel's data from the build-button step to
 * the server call and the later lookup of the placed building.
 */
using UnityEngine;
using System.Collections.Generic;
using DictionaryInfo;
using NetworkManager;

public class BuildBarracksTutorialStage : TutorialStage
{

    /// <summary>
    /// Set in FocusOnBuildForResourcesBtn from the panel's Data and read by BuildBarracks and
    /// ShowProgressBlock for the city, building and placement ids; while it is null, BuildBarracks
    /// sends no request.
    /// </summary>
    private PanelData _data;
    public override int QuestId
    {
        get
        {
            return 5;
        }
    }

    public override bool IsTaskInProgress
    {
        get
        {
            // True when the current city's queue holds any entry, not only a barracks; for
            // example, a queued farm also counts.
            return CoreBase.Game.User.CurrentCity.BuildingsQueue.Count > 0;
        }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();
        // If the quest list is already active, no PanelOpened event will come for it, so the quest
        // item is focused at once; otherwise the quest button is highlighted and the step waits
        // for the list to open.
        if (PanelManager.Instance.ActivePanel is QuestListPanel)
        {
            FocusOnBuildBarracksQuest(PanelManager.Instance.ActivePanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnBuildBarracksQuest;
        }
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Barracks);
        // The next build-queue change, such as the build finishing after the boost, moves the
        // player on to the quest button.
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
    }

	public override void StartRewardSteps()
	{
		base.StartRewardSteps();

        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnBuildBarracksQuest(DynamicControl panel)
    {
        // Detaching first keeps this step from running again when later panels open; every handler
        // below follows the same pattern.
        TutorialManager.Instance.PanelOpened -= FocusOnBuildBarracksQuest;

        // Attached before the quest item is focused, so the panel opened by tapping that item
        // reaches FocusOnStartQuestButton.
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialHelper.FocusOnQuestListItem(panel, QuestId);
    }

    private void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        // Closing the quest panel after the start button is tapped brings up the build-barracks
        // dialog.
        TutorialManager.Instance.PanelClosed += ShowDialog;
    }

    private void ShowDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= ShowDialog;
        // The Go On callback swaps the dialog for the shaded screen and then points at an empty
        // slot.
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N7_7BuildBarrack, Language.Common.GoOn, () =>
        {
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            FocusOnEmptyBuildingSlot();
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FocusOnEmptyBuildingSlot()
    {
        TutorialHelper.FocusOnEmptyBuildingSlotOfType(PlacementType.Residential);
        TutorialManager.Instance.PanelOpened += FocusOnBarracksInBuildingsPanel;
    }

    private void FocusOnBarracksInBuildingsPanel(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBarracksInBuildingsPanel;
        TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Barracks);
        TutorialManager.Instance.PanelOpened += FocusOnBuildForResourcesBtn;
    }

    private void FocusOnBuildForResourcesBtn(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildForResourcesBtn;
        _data = panel.Data;
        // Makes BuildBarracks the spotlight screen's fake action for the highlighted build button;
        // BuildBarracks clears it again by passing null.
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildBarracks);
        TutorialHelper.FocusOnBuildForResourcesButton(panel);
    }

    private void BuildBarracks()
    {
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(null);
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        if (_data != null)
        {
            // Sends the build request with the city, the building id read from the panel data
            // under the key "building", the saved placement, the value 1 and the CashPurchase
            // obtain type.
            CoreBase.Server.Building.Build(_data.CityId, _data.Get<DictionaryInfo.Building>("building").Id, _data.PlacementId, 1, Braredex.Vikings.Server.API.Dictionary.ObtainType.CashPurchase);
            // Waits for the server's queue update, because the building has to exist at the
            // placement before ShowProgressBlock can look it up.
            TutorialManager.Instance.BuildQueueChanged += ShowProgressBlock;
        }
    }

    private void ShowProgressBlock(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= ShowProgressBlock;
        // Looks up the building now at the saved placement and opens its panel; that panel's
        // PanelOpened event drives the free-boost step.
        Data.BuildingData buildingData = DataHelper.GetBuildingByPlacementId(_data.PlacementId, _data.CityId);
        PanelManager.OpenBuildingPanel(buildingData);
        TutorialManager.Instance.PanelOpened += ShowFreeBuildingBoostDialog;
    }

    private void ShowFreeBuildingBoostDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowFreeBuildingBoostDialog;
        // Attached before the boost button is focused, so the queue change that the boost causes
        // leads straight to the quest button.
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
        TutorialHelper.FocusOnFreeBoostButtonInBuildingProgressBlock(panel);
    }

    private void FocusOnQuestButton(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= FocusOnQuestButton;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        // The additional action clears itself before calling Finish, so tapping the reward button
        // ends the stage only once.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            Finish();
        });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }
}
