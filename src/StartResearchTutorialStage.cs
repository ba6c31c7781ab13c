/*
 * Walks the player through starting and speeding up a research for quest 347 and then collecting
 * its reward. The player enters the chain at the new-task, in-progress or reward step. Each event
 * handler unsubscribes itself from a TutorialManager or ResearchContent event and subscribes the
 * next one, so progress moves forward only as the player opens and closes panels or the research
 * queue changes. The path goes from the quest list to the start-quest button, then an explanatory
 * dialog, the Academy building, a research class and a tree item, the start button, the boost
 * button, and finally the reward. _itemContent carries the research item panel from the step that
 * starts the research to the boost step, because the queue-change event does not pass it.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using NetworkManager;

public class StartResearchTutorialStage : TutorialStage
{
    private ResearchItemContent _itemContent;

    public override int QuestId
    {
        get { return 347; }
    }

    public override bool IsTaskInProgress
    {
        // Any queued research counts as the task being in progress; this is not limited to the
        // ArmyTactic research the tutorial leads to.
        get { return CoreBase.Game.User.ResearchQueue.Count > 0; }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();
        // If the quest list is already the active panel, the quest-button step is skipped and the
        // quest item is highlighted at once.
        if (PanelManager.Instance.ActivePanel is QuestListPanel)
        {
            FocusOnStartResearchQuest(PanelManager.Instance.ActivePanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            // The handler treats the next opened panel, whatever it is, as the quest list.
            TutorialManager.Instance.PanelOpened += FocusOnStartResearchQuest;
        }
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        // This resumes a research the player already started. The next research-queue change jumps
        // straight to the quest-button step.
        TutorialHelper.FocusOnResearchFreeBoostInProgressWidget(ResearchType.ArmyTactic);
        TutorialManager.Instance.ResearchQueueChanged += FocusOnQuestButton;
    }

    public override void StartRewardSteps()
    {
        base.StartRewardSteps();
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnStartResearchQuest(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartResearchQuest;
        // This is subscribed before the list item is focused, so the quest panel opened from that
        // item reaches FocusOnStartQuestButton.
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialHelper.FocusOnQuestListItem(panel, QuestId);
    }

    private void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        // Closing the quest panel after starting the quest is what brings up the research
        // explanation dialog.
        TutorialManager.Instance.PanelClosed += ShowResearchDialog;
    }

    private void ShowResearchDialog(DynamicControl panel)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        TutorialManager.Instance.PanelClosed -= ShowResearchDialog;
        // The GoOn button of the dialog continues the chain through FocusOnOracul.
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N4_7AdvantagesOfResearches, Language.Common.GoOn, FocusOnOracul);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FocusOnOracul()
    {
        // The fake action opens the Economics researches of the current city, re-shades the
        // screen, and then clears itself, so it runs at most once.
        TutorialScreenManager.SpotUnborderedScreen.UpdateFakeAction(() =>
            {
                PanelManager.OpenResearches(CoreBase.Game.User.CurrentCityId, ResearchType.Economics);
                TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                TutorialScreenManager.SpotUnborderedScreen.UpdateFakeAction(null);
            });
        TutorialHelper.FocusOnBuildingOfType(DictionaryInfo.BuildingType.Academy);
        // The building panel opened through the Academy highlight drives the next step.
        TutorialManager.Instance.PanelOpened += FocusOnResearchBlock;
    }

    private void FocusOnResearchBlock(DynamicControl panel)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        TutorialManager.Instance.PanelOpened -= FocusOnResearchBlock;
        // If the opened panel is not a BuildingPanel, the method returns after unsubscribing, and
        // no further step is subscribed.
        BuildingPanel buildingPanel = panel as BuildingPanel;
        if (buildingPanel == null)
            return;
        BuildingContent content = buildingPanel.FindChild<BuildingContent>();
        TabControl tabControl = content.FindChild<TabControl>();
        ResearchContent researchContent = tabControl.FindChild<ResearchContent>();
        ResearchClassListContent classListContent = researchContent.FindChild<ResearchClassListContent>();
        var scroll = classListContent.FindChild<Scroll>();
        var childList = scroll.GetChilds<ResearchClassListItem>();
        ResearchClassListItem classListItem = null;
        UIWidget researchClassListItemWidget = null;
        // The first class item whose Class is AdvancedTechnologies is chosen. If none matches, the
        // widget stays null and the error below is reported.
        foreach (ResearchClassListItem researchClassListItem in childList)
        {
            if (researchClassListItem.Class == ResearchClass.AdvancedTechnologies)
            {
                classListItem = researchClassListItem;
                researchClassListItemWidget = researchClassListItem.UIWidget;
                break;
            }
        }
        if (researchClassListItemWidget == null)
        {
            TutorialHelper.ErrorHandler("no widget on research class list item");
            return;
        }

        if (classListItem.TutorialRectGameObject == null)
        {
            TutorialHelper.ErrorHandler("no tutorial rect object on research class list item");
            return;
        }
        UIWidget widget = classListItem.TutorialRectGameObject.GetComponent<UIWidget>();
        if (widget == null)
        {
            TutorialHelper.ErrorHandler("no widget on tutorial rect object on research class list item");
            return;
        }
        // The spot rectangle is sized from the TutorialRectGameObject widget, but it targets the
        // whole class list item's widget.
        Vector4 pos = TutorialHelper.GetViewportPosFromWidget(widget);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(pos, new Vector2(0.3f, -0.015f));
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(researchClassListItemWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

        // The subscription is made on this ResearchContent instance rather than on
        // TutorialManager. FocusOnResearchItemInTree removes it from the same instance through
        // treeContent.Parent.
        researchContent.ClassSelected += FocusOnResearchItemInTree;

        // The z and w values are used as fractions of the screen size. For example, z = 0.25 on a
        // 1920-pixel-wide screen gives an animation width of 480.
        Ngui.gui.InputBlockerPanel.AnimationEffectWidth = (int) (Screen.width * pos.z);
        Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int) (Screen.height * pos.w);
    }

    private void FocusOnResearchItemInTree(ResearchTreeContent treeContent)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        ResearchContent researchContent = treeContent.Parent as ResearchContent; 
        researchContent.ClassSelected -= FocusOnResearchItemInTree;
        ResearchTreeItem treeItem = treeContent.FindChild<ResearchTreeItem>();
        var bindings = treeItem.UIWidget.GetComponentsInChildren<ResearchContextBinding>();
        UIWidget widgetToFocus = null;
        // The loop has no break, so if several bindings match ArmyTactic, the last one wins.
        foreach (ResearchContextBinding researchContextBinding in bindings)
        {
            if (researchContextBinding.ResearchType == ResearchType.ArmyTactic)
                widgetToFocus = researchContextBinding.GetComponent<UIWidget>();
        }
        // With no ArmyTactic binding the method returns before ResearchSelected is subscribed, and
        // the chain stops here.
        if (widgetToFocus == null)
            return;
        Vector4 pos = TutorialHelper.GetViewportPosFromWidget(widgetToFocus);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(pos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(widgetToFocus.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        researchContent.ResearchSelected += FocusOnStartBtnInResearchItemPanel;
    }

    private void FocusOnStartBtnInResearchItemPanel(ResearchItemContent itemContent)
    {
        // The panel is kept for FocusOnBoostResearchBtnInResearchItemPanel, whose event arguments
        // do not include it.
        _itemContent = itemContent;
        ResearchContent content = itemContent.Parent as ResearchContent;
        content.ResearchSelected -= FocusOnStartBtnInResearchItemPanel;
        var scroll = itemContent.FindChild<Scroll>();
        ResearchImproveBlock block = scroll.FindChild<ResearchImproveBlock>();
        TutorialHelper.FocusOnStartForResourcesBtnInImproveBlock(block);
        // The queue change caused by starting the research moves the tutorial on to the boost
        // button.
        TutorialManager.Instance.ResearchQueueChanged += FocusOnBoostResearchBtnInResearchItemPanel;
    }

    private void FocusOnBoostResearchBtnInResearchItemPanel(UpdateTypes update, System.Collections.Generic.List<string> v2)
    {
        TutorialManager.Instance.ResearchQueueChanged -= FocusOnBoostResearchBtnInResearchItemPanel;
        var scroll = _itemContent.FindChild<Scroll>();
        var progressBlock = scroll.FindChild<ResearchProgressBlock>();
        // Right after the queue changes, the progress block may not be visible yet. In that case
        // the check is repeated through Helper.WaitFrame with 5, and an error is reported if the
        // block is still hidden.
        if (progressBlock.Visible)
        {
            TutorialHelper.FocusOnBoostButtonInProgressBlock(progressBlock, true);
        }
        else
        {
            Helper.WaitFrame(5, () =>
            {
                if (progressBlock != null && progressBlock.Visible)
                {
                    TutorialHelper.FocusOnBoostButtonInProgressBlock(progressBlock, true);
                }
                else
                {
                    TutorialHelper.ErrorHandler("progress Block not visible in research panel");
                }
            });
        }
        // The next-step subscription happens whether or not the boost focus succeeded. The
        // following queue change, such as the one from using the boost, leads to the quest button.
        TutorialManager.Instance.ResearchQueueChanged += FocusOnQuestButton;
    }

    private void FocusOnQuestButton(UpdateTypes types, System.Collections.Generic.List<string> list)
    {
        TutorialManager.Instance.ResearchQueueChanged -= FocusOnQuestButton;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        // The additional action clears itself before calling Finish, so a single press on the
        // reward highlight finishes the stage once.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            Finish();
        });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }
}
