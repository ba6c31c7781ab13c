/*
 * Tutorial stage that guides the player to the mail reports tab and the first report item, then to
 * the reward of the preceding quest and the get-acquainted dialog, and finally closes its own
 * quest on the server. Each step is a handler that subscribes to a TutorialManager relay event
 * (PanelOpened, PanelClosed, MailAdd) or to a screen's additional action. Each handler
 * unsubscribes itself when it fires, shows the next TutorialScreenManager screen and arms the
 * following handler. When the preceding quest is already closed, the chain starts at the
 * acquaintance dialog instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using NetworkManager;

public class ViewReportTutorialStage : TutorialStage
{
    public override int QuestId { get { return 975; } }

    private int previousQuestId { get { return 974; } }

    /// <summary>
    /// True only when the preceding quest is closed and this one is active; CheckAndRun then skips
    /// the mail steps and goes straight to the acquaintance dialog.
    /// </summary>
    public override bool IsTaskInProgress
    {
        get
        {
            return CoreBase.Game.User.Quests.GetQuestStatus(previousQuestId) == QuestStatus.Closed
                && CoreBase.Game.User.Quests.GetQuestStatus(QuestId) == QuestStatus.Active;
        }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();
        if (CoreBase.Game.User.Quests.GetQuestStatus(previousQuestId) == QuestStatus.Closed)
        {
            Finish();
        }

        // Outside the city the location is switched and the dialog waits for ViewSwitcher.Changed;
        // ShowFirstDialog removes that subscription itself.
        if (CoreBase.GuiManager.GuiLocation != GUILocationType.City)
        {
            CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
            ViewSwitcher.Instance.Changed += ShowFirstDialog;
        }
        else
        {
            ShowFirstDialog();
        }
        
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        ShowBeforeAcuqaintanceDialog();
    }

    /// <summary>
    /// Skips the base class's shaded screen and passes control on at once.
    /// </summary>
    public override void StartRewardSteps()
    {
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
        Finish();
    }

    /// <summary>
    /// Here true means the quest is closed, the reverse of the base test.
    /// </summary>
    public override bool Check()
    {
        if (CoreBase.Game.User.Quests.GetQuestStatus(QuestId) == QuestStatus.Closed)
            return true;
        return false;
    }

    public override bool CheckAndRun()
    {
        switch (CoreBase.Game.User.Quests.GetQuestStatus(QuestId))
        {
            case QuestStatus.Active:
                if (IsTaskInProgress)
                    StartTaskInProgressSteps();
                else
                    StartTaskSteps();
                return true;
            // Completed runs the reward steps, which call Finish and so NextStage, yet this case
            // returns false.
            case QuestStatus.Completed:
                StartRewardSteps();
                return false;
            case QuestStatus.Closed:
                return false;
        }
        return false;
    }

    private void ShowFirstDialog()
    {
        // A view change that does not land in the city is ignored, and the ViewSwitcher
        // subscription stays in place for the next change.
        if(CoreBase.GuiManager.GuiLocation != GUILocationType.City)
        {
            return;
        }

        TutorialScreenManager.Show(TutorialScreenManager.TransparentSolidBlockedScreen);

        // The 0.35 s wait runs behind a transparent blocking screen, so taps are swallowed until
        // the dialog appears; the view subscription is dropped inside the callback.
        Helper.Wait(0.35f, () => {
            ViewSwitcher.Instance.Changed -= ShowFirstDialog;

            TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N10_1YouGetReportRightAwayAfterBattle, Language.Common.GoOn,
            () => FocusOnMailButton());

            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        }, null);
    }

    private void FocusOnMailButton()
    {
        UIWidget targetWidget = Ngui.gui.BottomPanel.MailsButtonGameObject.GetComponent<UIWidget>();

        UIWidget tutorialRect = Ngui.gui.BottomPanel.TutorialRectMailButtonGameObject.GetComponent<UIWidget>();
        Vector4 viewportPos = TutorialHelper.GetViewportPosFromWidget(tutorialRect);

        TutorialScreenManager.SpotRoundBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRoundBorderScreen.UpdateTargetGameObject(targetWidget.gameObject);

        TutorialScreenManager.Show(TutorialScreenManager.SpotRoundBorderScreen);

        // The blocker's animation effect is sized from the viewport rectangle's z and w; for
        // example, w 0.08 on a 1080-pixel-high screen gives 86 pixels after truncation.
        Ngui.gui.InputBlockerPanel.AnimationEffectWidth = (int)(Screen.width * viewportPos.z);
        Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int)(Screen.height * viewportPos.w);

        // Whatever panel opens next triggers the report-tab dialog; it is checked only later, when
        // FocusOnReportTabButton casts it to MailPanel.
        TutorialManager.Instance.PanelOpened += ShowTapOnReportTabDialog;
    }

    private void ShowTapOnReportTabDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowTapOnReportTabDialog;

        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N10_6ReportsAreDisplayedInMail, Language.Common.GoOn,
                    () => FocusOnReportTabButton(panel));

        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FocusOnReportTabButton(DynamicControl panel)
    {
        MailPanel mailPanel = panel as MailPanel;
        if (mailPanel == null)
        {
            TutorialHelper.ErrorHandler("panel is not mail panel");
            return;
        }

        TabControl tabControl = mailPanel.FindChild<TabControl>();
        // The tab at index 1 is used: its child named tutorialRect sizes the spotlight, while the
        // tab widget itself is the click target.
        TabButton reportsTab = tabControl.GetTabButton(1);

        UIWidget tutorialRect = reportsTab.UIWidget.transform.FindChild("tutorialRect").GetComponent<UIWidget>();
        UIWidget targetWidget = reportsTab.UIWidget;

        Vector4 viewportPos = TutorialHelper.GetViewportPosFromWidget(tutorialRect);

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(targetWidget.gameObject);
        // After the click, the action switches to the shaded screen and clears itself so it runs
        // only once.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
                                                                              {
                                                                                  TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                                                                                  TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
                                                                              });

        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

        // From here the chain moves on when a mail item is added, not on a further panel event.
        TutorialManager.Instance.MailAdd += MailAddHandler;
    }

    private void MailAddHandler(Data.MailReportEventData data)
    {
        // Each handler removes itself first; TutorialManager also drops any handler still armed
        // whenever it clears its events, for example when the game stops.
        TutorialManager.Instance.MailAdd -= MailAddHandler;

        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);

        // The lookup runs two frames after the shaded screen is shown and walks from the active
        // mail panel through the tab control, report content, list and scroll to the first item.
        Helper.WaitFrame(2, () =>
                                {
                                    MailPanel mailPanel = PanelManager.Instance.ActivePanel as MailPanel;
                                    if (mailPanel == null)
                                    {
                                        TutorialHelper.ErrorHandler("panel is not mail panel");
                                        return;
                                    }

                                    TabControl tabControl = mailPanel.FindChild<TabControl>();
                                    ReportMailContent reportMailContent = tabControl.FindChild<ReportMailContent>();
                                    ReportMailList mailList = reportMailContent.FindChild<ReportMailList>();
                                    Scroll scroll = mailList.FindChild<Scroll>();
                                    List<ReportMailListItem> reportMailItems = scroll.GetChilds<ReportMailListItem>();
                                    if (reportMailItems == null || reportMailItems.Count == 0)
                                    {
                                        TutorialHelper.ErrorHandler("no mail items in report mail content");
                                        return;
                                    }

                                    UIWidget targetWidget = reportMailItems[0].UIWidget;

                                    Vector4 viewportPos = TutorialHelper.GetViewportPosFromWidget(targetWidget);

                                    // The extra Vector2(0.3, 0) is passed alongside the first
                                    // item's viewport rectangle; clicking the item runs
                                    // ShowInReportDialog.
                                    TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos, new Vector2(0.3f, 0));
                                    TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(targetWidget.gameObject);
                                    TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(ShowInReportDialog);

                                    TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
                                }, null);
    }

    private void ShowInReportDialog()
    {
        // The action is cleared first so a later click on SpotRectBorderScreen does not reopen
        // this dialog.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);

        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N10_14ExamineAndAnalyseYourReports, Language.Common.GoOn,
            () =>
                {
                    MailPanel mailPanel = PanelManager.Instance.ActivePanel as MailPanel;
                    if(mailPanel == null)
                    {
                        TutorialHelper.ErrorHandler("panel is not mail panel");
                        return;
                    }

                    PanelCaptionControl panelCaption = mailPanel.FindChild<PanelCaptionControl>();
                    if (panelCaption.CloseButtonGameObject == null)
                    {
                        TutorialHelper.ErrorHandler("can't find close button in panel caption");
                        return;
                    }

                    UIWidget targetWidget = panelCaption.CloseButtonGameObject.GetComponent<UIWidget>();
                    Vector4 viewportPos = TutorialHelper.GetViewportPosFromWidget(targetWidget);

                    TutorialScreenManager.TransparentObjectBlockedScreen.UpdatePosition(viewportPos);
                    TutorialScreenManager.TransparentObjectBlockedScreen.UpdateTargetGameObject(targetWidget.gameObject);
                    TutorialScreenManager.Show(TutorialScreenManager.TransparentObjectBlockedScreen);

                    // PanelClosed is armed before the close button is pressed, so closing the mail
                    // panel moves the chain on to the quest button.
                    TutorialManager.Instance.PanelClosed += FocusOnQuestButton;

                    // If the mail panel is still active after one second, the same button is shown
                    // again with an arrow rotated -45 degrees on z.
                    Helper.Wait(1f, () => 
                        {
                            if(PanelManager.Instance.ActivePanel is MailPanel)
                            {                            
                                TutorialScreenManager.TransparentObjectBlockedWithArrowScreen.ForceArrowRotation(new Vector3(0, 0, -45));
                                TutorialScreenManager.TransparentObjectBlockedWithArrowScreen.UpdatePosition(viewportPos);
                                TutorialScreenManager.TransparentObjectBlockedWithArrowScreen.UpdateTargetGameObject(targetWidget.gameObject);
                                TutorialScreenManager.Show(TutorialScreenManager.TransparentObjectBlockedWithArrowScreen);
                            }
                        }, null);

                });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);

    }

    private void FocusOnQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= FocusOnQuestButton;
        // The next panel to open is taken as the quest panel and receives the take-reward step.
        TutorialHelper.FocusOnQuestButton();

        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;

        // The action is attached to SpotRectBorderScreen before
        // TutorialHelper.FocusOnTakeRewardButton runs for the preceding quest; when it fires, it
        // clears itself and shows the dialog that leads to the acquaintance step.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
                {
                    TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);

                    TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N10_26PlunderIsWayToGetResources, Language.Common.GoOn,
                            ShowBeforeAcuqaintanceDialog);
                    TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
                });

        TutorialHelper.FocusOnTakeRewardButton(panel, previousQuestId);
    }

    private void ShowBeforeAcuqaintanceDialog()
    {
        // Every panel is closed first, so the dialog starts from the same state whether it was
        // reached from the reward step or from StartTaskInProgressSteps.
        PanelManager.CloseAll();

        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.BeforeAcquaintanceWithPlayerDialog, Language.Common.GoOn,
            () =>
                {
                    TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
                    PanelManager.LetGetAcquainted();

                    // Armed only after LetGetAcquainted has been called.
                    TutorialManager.Instance.PanelClosed += FinishQuest;
                });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FinishQuest(DynamicControl panel)
    {
        // Other panels closing leave the handler subscribed; only a LetGetAcquaintedDialog closing
        // finishes the stage.
        if (!(panel is LetGetAcquaintedDialog))
        {
            return;
        }

        TutorialManager.Instance.PanelClosed -= FinishQuest;
        // The quest is closed on the server before Finish moves the manager on to the next stage.
        CoreBase.Server.Quest.ClientClose(QuestId);
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
        Finish();
    }

}
