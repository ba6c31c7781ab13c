/*
 * Last entry in TutorialManager's stage list, tied to the quest VIP_QUEST_ID. When the quest
 * exists and is enabled, a gift dialog closes the quest on the server. The next panel opened is
 * then expected to be the VIP new-level dialog, whose close button is spotlit after a one-second
 * wait. Closing it shows the final dialog, whose Complete button calls Finish; because this stage
 * is last, NextStage finds nothing more to try and the tutorial ends. A missing or disabled quest
 * goes straight to the final dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using NetworkManager;

public class VipTutorialStage : TutorialStage
{
    public override int QuestId { get { return TutorialManager.VIP_QUEST_ID; } }

    public override bool IsTaskInProgress
    {
        get
        {
            return false;
        }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();

        DictionaryInfo.QuestBase quest;

        // A quest found in the dictionary but disabled gets only the final dialog, and the method
        // returns before the gift dialog is set up.
        if (CoreBase.Game.Dictionary.Quests.TryGetValue(QuestId, out quest))
        {
            if (!quest.Enabled)
            {
                TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.FinalStep, Language.Common.Complete,
                                     () => { TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen); Finish(); });

                TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
                return;
            }
        }

        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.LordGodsFavorYouForSuccessfulCompletionOfInitialTasksYouGetASpecialGiftVIPStatusFor1DayUseItWisely, Language.Common.Next,
                                             () =>
                                                {
                                                    TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                                                    // The quest is closed as soon as the dialog button
                                                    // is pressed, before the VIP dialog appears;
                                                    // PanelOpened is then armed to catch that dialog.
                                                    CoreBase.Server.Quest.ClientClose(QuestId);
                                                    TutorialManager.Instance.PanelOpened += FocusOnCloseVipDialog;
                                                });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
    }

    public override void StartRewardSteps()
    {
        // No screen is shown; control passes straight to NextStage.
        Finish();
    }

    public override bool Check()
    {
        if (CoreBase.Game.User.Quests.GetQuestStatus(QuestId) == QuestStatus.Closed)
            return true;
        return false;
    }

    public override bool CheckAndRun()
    {
        DictionaryInfo.QuestBase quest;

        // A missing or disabled quest that is not closed yet shows the final step, whose button
        // finishes the tutorial, and returns true, so this stage holds control until then.
        if ((!CoreBase.Game.Dictionary.Quests.TryGetValue(QuestId, out quest) || !quest.Enabled)
            && CoreBase.Game.User.Quests.GetQuestStatus(QuestId) != QuestStatus.Closed)
        {
            TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.FinalStep, Language.Common.Complete,
                                 () => { TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen); Finish(); });
            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
            return true;
        }

        switch (CoreBase.Game.User.Quests.GetQuestStatus(QuestId))
        {
            case QuestStatus.Active:
                if (IsTaskInProgress)
                    StartTaskInProgressSteps();
                else
                    StartTaskSteps();
                return true;
            // Completed passes control on through Finish but returns false.
            case QuestStatus.Completed:
                StartRewardSteps();
                return false;
            case QuestStatus.Closed:
                return false;
        }
        return false;
    }

    private void FocusOnCloseVipDialog(DynamicControl panel)
    {
        // Unsubscribes before checking the panel, so a wrong first panel reports an error and the
        // chain stops there.
        TutorialManager.Instance.PanelOpened -= FocusOnCloseVipDialog;

        if (!(panel is VipAccountNewLevelDialog))
        {
            TutorialHelper.ErrorHandler("panel is not vip account new level dialog");
            return;
        }

        TutorialScreenManager.Show(TutorialScreenManager.TransparentSolidBlockedScreen);
        // Input stays blocked by the transparent screen during the one-second wait, which is
        // registered under a name.
        Helper.Wait(1f, NewVipLevelPanelShowedWaiter, "VipTutorialStage.NewVipLevelPanelShowedWaiter");
    }

    private void NewVipLevelPanelShowedWaiter()
    {
        // A missing dialog, close button or widget on that button each report an error and return.
        VipAccountNewLevelDialog vipDialog = PanelManager.Instance.ActivePanel as VipAccountNewLevelDialog;
        if (vipDialog == null)
        {
            TutorialHelper.ErrorHandler(" no panel or panel is not vip account new level dialog");
            return;
        }
        VipAccountNewLevelContent vipAccountContent = vipDialog.FindChild<VipAccountNewLevelContent>();
        UIWidget targetWidget = null;
        if (vipAccountContent.CloseButtonGameObject == null)
        {
            TutorialHelper.ErrorHandler("no close button game object in vip new level dialog");
            return;
        }
        targetWidget = vipAccountContent.CloseButtonGameObject.GetComponent<UIWidget>();
        if (targetWidget == null)
        {
            TutorialHelper.ErrorHandler("no widget component on close button game object in vip new level dialog");
            return;
        }

        Vector4 viewportPos = TutorialHelper.GetViewportPosFromWidget(targetWidget);

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(targetWidget.gameObject);

        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

        // The next panel close of any kind brings up the final dialog.
        TutorialManager.Instance.PanelClosed += ShowFinalDialog;

    }

    private void ShowFinalDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= ShowFinalDialog;

        // Complete shows the shaded screen and then calls Finish; as this is the last stage, that
        // ends the tutorial.
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.FinalStep, Language.Common.Complete,
                                     () => { TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen); Finish(); });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

}
