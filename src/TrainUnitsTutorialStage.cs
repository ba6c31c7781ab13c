/*
 * Guides the player through training Legionist units in the Barracks for quest 836 and collecting
 * the reward. Like the research stage, each event handler unsubscribes itself and subscribes the
 * next step on TutorialManager's PanelOpened, PanelClosed or UnitsQueueChanged events. The path
 * goes through a dialog, the quest list, the start-quest button, the Barracks, the Legionist row,
 * the train panel, a speed-up item and the quest reward. _awaitingQueueChange stops the speed-up
 * dialog from focusing the boost button once the units queue has already changed. _item holds the
 * speed-up resource item between the scroll reset and the scroll-position callback.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using NetworkManager;

public class TrainUnitsTutorialStage : TutorialStage
{
    private ResourceItem _item;
    private bool _awaitingQueueChange;

    public override int QuestId
    {
        get { return 836; }
    }

    public override bool IsTaskInProgress
    {
        // Only the units queue of the current city is checked.
        get { return CoreBase.Game.User.CurrentCity.UnitsQueue.Count > 0; }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();
        // The active panel is checked when GoOn is pressed, not when the dialog is shown.
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N8_1TrainWarriors, Language.Common.GoOn, () =>
        {
            if (PanelManager.Instance.ActivePanel is QuestListPanel)
            {
                FocusOnTrainUnitsQuest(PanelManager.Instance.ActivePanel);
            }
            else
            {
                TutorialHelper.FocusOnQuestButton();
                TutorialManager.Instance.PanelOpened += FocusOnTrainUnitsQuest;
            }
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        TutorialHelper.FocusOnUnitTrainFreeBoostInProgressWidget(UnitType.Legionist);
        // Both events are subscribed. Opening the speed-up panel highlights a boost item, and the
        // queue change moves on to the quest button, which also removes the PanelOpened
        // subscription.
        TutorialManager.Instance.PanelOpened += FocusOnSpeedUpListItem;
        TutorialManager.Instance.UnitsQueueChanged += FocusOnQuestButton;
    }

    public override void StartRewardSteps()
    {
        base.StartRewardSteps();
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnTrainUnitsQuest(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTrainUnitsQuest;
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialHelper.FocusOnQuestListItem(panel, QuestId);
    }

    private void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        // Closing the quest panel after starting the quest leads to the Barracks highlight.
        TutorialManager.Instance.PanelClosed += FocusOnBarracks;
    }

    private void FocusOnBarracks(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= FocusOnBarracks;
        TutorialHelper.FocusOnBuildingOfType(DictionaryInfo.BuildingType.Barracks);
        TutorialManager.Instance.PanelOpened += ShowBarrackTroupsDialog;
    }

    private void ShowBarrackTroupsDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowBarrackTroupsDialog;
        var barrackPanel = panel as BuildingPanel;
        // Tab index 1 is selected before the dialog. FocusOnMeleeUnits later searches under the
        // TabControl for the BarrackUnitListContent.
        barrackPanel.SetTab(1);
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N8_12BlockedWillBeAvailableAfterResearchUpgrade, Language.Common.GoOn, () =>
        {
            // The Barracks panel received from PanelOpened is captured for use when GoOn is
            // pressed.
            FocusOnMeleeUnits(panel);
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FocusOnMeleeUnits(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;
        // If the captured panel is not a BuildingPanel, the method returns quietly and no next
        // step is subscribed.
        if (buildingPanel == null)
            return;
        BuildingContent content = buildingPanel.FindChild<BuildingContent>();
        TabControl tabControl = content.FindChild<TabControl>();
        BarrackUnitListContent listContent = tabControl.FindChild<BarrackUnitListContent>();
        var scroll = listContent.FindChild<Scroll>();
        var childList = scroll.GetChilds<BarrackUnitListItem>();
        BarrackUnitListItem listItem = null;
        UIWidget unitItemWidget = null;
        // The first list row whose unit type is Legionist is chosen. If none matches, the widget
        // stays null and the error below is reported.
        foreach (BarrackUnitListItem barrackUnitItem in childList)
        {
            if (barrackUnitItem.Unit.Type == UnitType.Legionist)
            {
                listItem = barrackUnitItem;
                unitItemWidget = barrackUnitItem.UIWidget;
                break;
            }
        }
        if (unitItemWidget == null)
        {
            TutorialHelper.ErrorHandler("no unit in units list");
            return;
        }
        GameObject backgroundObj = listItem.TutorialRectGameObject;
        if (backgroundObj == null)
        {
            TutorialHelper.ErrorHandler("no background on unit item in units list");
            return;
        }
        UIWidget widget = backgroundObj.GetComponent<UIWidget>();
        if (widget == null)
        {
            TutorialHelper.ErrorHandler("no widget on background object on unit item in units list");
            return;
        }
        Vector4 pos = TutorialHelper.GetViewportPosFromWidget(widget);
        // This sets z to 2·z², so z = 0.2 becomes 0.08 and z = 0.5 stays 0.5. The new value is
        // used both for the spot and for the animation width below.
        pos.z *= pos.z*2;
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(pos, new Vector2(0.3f, 0.0f));
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(unitItemWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        Ngui.gui.InputBlockerPanel.AnimationEffectWidth = (int)(Screen.width * pos.z);
        Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int)(Screen.height * pos.w);
        // The next opened panel is treated as the training panel for the selected unit.
        TutorialManager.Instance.PanelOpened += ShowSelectTrainDialog;
    }

    private void ShowSelectTrainDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowSelectTrainDialog;
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N8_17YouCanChooseNumberOfWarriorsToTrain,
            Language.Common.GoOn, () =>
            {
                TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                // The training panel and the value 10 are passed to the helper that highlights the
                // train-for-resources button.
                TutorialHelper.FocusOnTrainForResourcesButton(panel, 10);
                // Closing the training panel after training starts brings up the speed-up
                // explanation.
                TutorialManager.Instance.PanelClosed += ShowSpeedUpTrainDialog;
            });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void ShowSpeedUpTrainDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= ShowSpeedUpTrainDialog;
        // The flag is set and the queue-change handler subscribed before the dialog appears. If
        // the queue changes while the dialog is open, FocusOnQuestButton clears the flag and the
        // GoOn callback does nothing.
        _awaitingQueueChange = true;
        TutorialManager.Instance.UnitsQueueChanged += FocusOnQuestButton;
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N8_23WatchProgressOfProcessAndSpeedUpItIfYouWant, Language.Common.GoOn, () =>
        {
            if (!_awaitingQueueChange)
                return;
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            TutorialHelper.FocusOnBoostButtonInUnitTrainProgressBlock(PanelManager.Instance.ActivePanel);
            // The speed-up panel opened from the boost button leads to FocusOnSpeedUpListItem.
            TutorialManager.Instance.PanelOpened += FocusOnSpeedUpListItem;
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FocusOnSpeedUpListItem(DynamicControl panel)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        UnitTrainingSpeedupPanel speedUpPanel = panel as UnitTrainingSpeedupPanel;
        if (speedUpPanel == null)
        {
            TutorialHelper.ErrorHandler("no speed up panel in boost training tutorial step");
            return;
        }
        // While the panel's update is locked, its list is not ready, so focusing waits for the
        // panel's Created event.
        if (speedUpPanel.IsUpdateLocked)
        {
            speedUpPanel.Created += FocusOnSpeedUpListItemAfterPanelCreation;
        }
        else
        {
            FocusOnSpeedUpListItemAfterPanelCreation();
        }
    }

    private void FocusOnSpeedUpListItemAfterPanelCreation()
    {
        // The unsubscription happens here rather than in FocusOnSpeedUpListItem, so the
        // PanelOpened subscription stays in place while the panel is still being created.
        TutorialManager.Instance.PanelOpened -= FocusOnSpeedUpListItem;
        UnitTrainingSpeedupPanel speedUpPanel = PanelManager.Instance.ActivePanel as UnitTrainingSpeedupPanel;
        if (speedUpPanel == null)
        {
            TutorialHelper.ErrorHandler("no speed up panel in boost training tutorial step");
            return;
        }
        BackgroundControl bgControl = speedUpPanel.FindChild<BackgroundControl>();
        Scroll scroll = bgControl.FindChild<Scroll>();
        _item = null;
        int pixelPos = 0;
        int pixelPosToItem = 0;
        bool isFound = false;
        // All child heights are summed into pixelPos, and the heights before the first
        // ResourceItem with a positive Count are summed into pixelPosToItem. For heights 100, 100
        // and 200 with that item third, this gives 200/400 = 0.5. If no such item exists, both
        // sums are equal and the ratio is 1.
        List<DynamicControl> childList = scroll.GetChilds<DynamicControl>();
        for (int i = 0; i < childList.Count; i++)
        {
            DynamicControl child = childList[i];

            // A child without a UIWidget uses its UIPanel height instead.
            int h = child.UIWidget != null ? child.UIWidget.height : (int)child.UIPanel.height;
            pixelPos += h;
            if (!isFound && child is ResourceItem && (child as ResourceItem).Count > 0)
            {
                isFound = true;
                _item = child as ResourceItem;
            }
            if (!isFound) pixelPosToItem += h;
        }
        float posValue = pixelPosToItem / (float)pixelPos;

        // The handler is subscribed before ResetPosition, so the highlight is placed after the
        // scroll has moved to the item.
        scroll.ScrollPositionChanged += ScrollPositionChangedHandler;
        scroll.ResetPosition(new Vector2(0.0f, posValue));
    }

    private void ScrollPositionChangedHandler(bool byUser, ListBox listBox)
    {
        var scroll = listBox as Scroll;
        // The handler removes itself, so it reacts to only one position change per speed-up focus.
        scroll.ScrollPositionChanged -= ScrollPositionChangedHandler;

        // _item stays null when no item has a positive count; that case is reported as an error.
        if (_item == null || _item.UseButtonGameObject == null)
        {
            TutorialHelper.ErrorHandler(
                "Use button was not found on speed up units training process item in train units tutorial stage");
            return;
        }
        var widget = _item.UseButtonGameObject.GetComponent<UIWidget>();
        if (widget == null)
        {
            TutorialHelper.ErrorHandler(
                "Use button on speed up units training process item has not UIWidget component in train units tutorial stage");
            return;
        }
        Vector4 pos = TutorialHelper.GetViewportPosFromWidget(widget);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(pos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(widget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        // _item is cleared so a later speed-up focus starts from a fresh search.
        _item = null;
    }

    /// <summary>
    /// This is the UnitsQueueChanged handler; unlike the research stage's handler, its signature
    /// includes a city id.
    /// </summary>
    private void FocusOnQuestButton(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.UnitsQueueChanged -= FocusOnQuestButton;
        _awaitingQueueChange = false;
        // This drops a pending speed-up handler, so a speed-up panel opened later is not treated
        // as part of this stage.
        TutorialManager.Instance.PanelOpened -= FocusOnSpeedUpListItem;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        // The additional action clears itself before calling Finish, so one press on the reward
        // highlight finishes the stage once.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            Finish();
        });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }
}
