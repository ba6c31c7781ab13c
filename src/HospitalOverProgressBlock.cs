/*
 * Shows the progress of a city's warrior recovery queue and handles its boost and cancel buttons.
 * Cancel opens a yes/no confirmation. Yes sends the cancel request and plays a sound once the
 * server reports the command's end. While the confirmation is open, a queue removal closes it, and
 * the dialog's cleanup drops that listener. VisibilityHandler is raised after each of these
 * actions.
 */
using System.Collections.Generic;

internal class HospitalOverProgressBlock : ProgressBlock
{
	public event EmptyHandler VisibilityHandler;

	public HospitalOverProgressBlock()
		: base("BuildingsPanel/Hospital/HospitalOverProgressBlock")
	{
	}

	public override void BoostClick()
	{
		base.BoostClick();
		PanelManager.ShowHospitalSpeedup(Data.CityId, Data.QueueKey, this.VisibilityHandler);

		if (this.VisibilityHandler != null)
			this.VisibilityHandler();
	}

	public override void CancelClick()
	{
		base.CancelClick();
		var btnAccept = Language.Common.Yes;
		PanelManager.OpenAlertDialog(
			Language.Message.Attention, Language.Message.IfInterruptProcessOfRecoveryOfWarriorsSpentResourcesWontBeRefundedYouSureYouWantToDoThis,
			() =>
			{
				CoreBase.Server.Recovery.CancelRecover(Data.CityId, Data.QueueKey);
				PanelManager.Back();

				// The handler unsubscribes on its first call, whatever command arrives, so each
				// cancel adds exactly one pending listener.
				Server.BasePlugin.Waiting += WaitCancelCommandHandler;

				if (this.VisibilityHandler != null)
					this.VisibilityHandler();
			},
			btnAccept, () =>
			{
				SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
				PanelManager.Back();

				if (this.VisibilityHandler != null)
					this.VisibilityHandler();
			},
			Language.Common.Noo);

		if (this.VisibilityHandler != null)
			this.VisibilityHandler();

		// These subscriptions are made after the dialog has opened, and only AlertCleanedHandler
		// removes the queue listener.
		PanelManager.Instance.GetPanel<AlertDialog>().Cleaned += this.AlertCleanedHandler;
		CoreBase.Game.UnitsManager.RecoveryQueueChanged += this.RecoveryQueueChangedHandler;
	}

	private void WaitCancelCommandHandler(string message, CommandWaitingType command, int error)
	{
		Server.BasePlugin.Waiting -= WaitCancelCommandHandler;

		if (command != CommandWaitingType.End)
			return;

		SoundManager.Instance.PlaySoundByName("action_canceled", string.Empty);
	}

	private void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
	{
		if (type != UpdateTypes.Remove)
			return;

		var alert = PanelManager.Instance.GetPanel<AlertDialog>();
		if (alert == null)
			return;

		if (this.VisibilityHandler != null)
			this.VisibilityHandler();

		PanelManager.Back();
		alert.Clean();
	}

	private void AlertCleanedHandler()
	{
		CoreBase.Game.UnitsManager.RecoveryQueueChanged -= this.RecoveryQueueChangedHandler;
	}

	protected override void UpdateProgressTime()
	{
		base.UpdateProgressTime();

		if (Data == null)
			return;

		// Timing comes from the user's current city, while the unit count below uses Data.CityId.
		var recoveryData = DataHelper.GetRecoveryQueueData(CoreBase.Game.User.CurrentCityId);

		if (recoveryData == null)
			return;

		// The template and the unit count are each wrapped in an NGUI hex color tag, closed by
		// [-].
		Title = string.Format("[E4BB5A]" + Language.Lazaret_Dialog.RecoveringWarriors + "[-]",
			"[FFE49C]" + Helper.FormatNumberWithSeparator(DataHelper.GetRecoveryQueueUnitsNumber(Data.CityId)) + "[-]");
		TimeLeft = Helper.SecondsToString(recoveryData.RemainingTime, " ");
		// The fill is the share of the total time already elapsed.
		ScrollValue = (recoveryData.TotalTime - recoveryData.RemainingTime) / recoveryData.TotalTime;
	}
}
