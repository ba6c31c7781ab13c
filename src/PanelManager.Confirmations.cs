/*
 * Confirmation and warning dialogs built on OpenAlertDialog, which takes a caption, a text, a yes
 * action with its label and a no action with its label. Each yes action calls Back first, so the
 * dialog is closed before the request is sent or the next panel opens. The no action is Back
 * alone. The step order matters: in ShowCancelResearch a second Back after the request also closes
 * the panel the dialog was opened over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public partial class PanelManager
{
	public static void ShowRemoveBookmark(int key)
	{
		OpenAlertDialog(Language.Bookmarks_Dialog.DeleteBookmark, Language.Bookmarks_Dialog.YouSureDeleteBookmark,
			() =>
			{
				Back();
				// The bookmark is removed only after the dialog has closed.
				CoreBase.Server.User.RemoveBookmark(key);
			}, Language.Common.Yes, Back, Language.Common.Noo);
	}

	public static void ShowCancelResearch(string queueKey, bool closePanel)
	{
		OpenAlertDialog(Language.Message.Attention, Language.Researches_Dialog.YouSureYouWantCancelResearch,
			() =>
			{
				Back();
				CoreBase.Server.Research.Cancel(queueKey);
				// The second Back runs only when closePanel is true and closes the panel
				// underneath as well.
				if (closePanel) Back();
			}, Language.Common.Yes, Back, Language.Common.Noo);
	}

	public static void OpenBarrackIsTrainingDialog(int cityId, string queueKey, UnitId unitId, int count, bool isDestroy = false)
	{
		// isDestroy only picks the text. Yes always leads to speeding up the training queue.
		OpenAlertDialog(Language.SpeedUpProcess_Dialog.TrainingWarriorInProgress,
			isDestroy ? Language.Message.ImpossibleToDemolishBarracksDuringTrainingWarriorsSpeedUpTrainingProcess : Language.Units_Dialog.UnitsTrainingInProgress,
			() =>
			{
				Back();
				ShowUnitTrainingSpeedup(cityId, queueKey);
			}, Language.Common.GoTo, Back, Language.Common.Close);
	}

	public static void ShowPlayerLessThanLevelSixDialog(DynamicControl sender, Data.WorldLocationData location, MarchType marchType, AssaultData assault)
	{
		OpenAlertDialog(Language.Message.Attention, Language.Message.AttackCityLvlLessSix,
			() =>
			{
				Back();
				// With assault data, the assault sending panel opens with the location, march type
				// and assault. Without it, the ordinary panel for sending units opens.
				if (assault != null)
				{
					var data = CityData(CoreBase.Game.User.CurrentCityId);
					data.WorldLocation = location;
					data.Set("marchType", marchType);
					data.Set("assaultData", assault);
					Instance.OpenPanel(IoCSetup.ResolveType<WorldSendAssaultPanel>(), data);
				}
				else
				{
					ShowWorldSendUnitsPanel(location, marchType);
				}
			}, Language.Common.Yes, Back, Language.Common.Noo);
	}

	public static void OpenAssaultRequirementsDialog(bool militaryBlock, bool alliance, bool playerLevel, bool playerAlliance)
	{
		OpenAlertWithoutYesButton(Language.Message.ConditionsOfOnslaught, Language.Message.ImpossibleAction, Back, Language.Common.Close);
	}

	public static void OpenMoveCityWithAllianceDialog(Action yesAction)
	{
		OpenAlertDialog(Language.Message.Attention, Language.Kingdom_Dialog.AreYouSureYouWantToLeaveClanAndMoveYourTown,
			yesAction, Language.Common.Yes, Back, Language.Common.Noo);
	}

	public static void OpenDignityAlert(Data.UserData user, DignityId dignityId, Action yesAction, Action noAction)
	{
		OpenAlertDialog(Language.Message.Attention, Language.Alliance_PlayerIn_Dialog.ChooseTitleForThisJarl,
			yesAction, Language.Common.Yes, noAction, Language.Common.Noo);
	}

	public static void OpenAllianceLeaveWarning()
	{
		// This leaves the alliance at once through the alliance manager, and no dialog is shown
		// here.
		CoreBase.Game.AllianceManager.LeaveAlliance();
	}

	/// <summary>Step 0 asks the player; step 1 deletes the profile on the server.</summary>
	public static void DeleteUserProfile(int step = 0)
	{
		// Any step other than 0 goes straight to the server call.
		if (step == 0)
		{
			OpenAlertDialog(Language.Message.DeleteProfileOfPlayer,
				Language.Message.DeletingPlayerProfileMeansCompleteRemovalOfAllGameAchievementsAfterwardsYouHaveToStartDevelopmentAnewYouSureYouWantToDeleteProfile,
				() =>
				{
					Back();
					// The method re-enters itself with step 1 only after the dialog has closed, so
					// deletion always follows the player's yes.
					DeleteUserProfile(1);
				}, Language.Common.Yes, Back, Language.Common.Noo);
			return;
		}
		CoreBase.Server.User.DeleteProfile();
	}
}
