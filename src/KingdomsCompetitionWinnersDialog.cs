/*
 * Builds the winners bonus dialog: a caption, then a modal background holding a small spacer, the
 * resolved KingdomsCompetitionWinnersInfo and a bottom spacer. Each of these is registered as a
 * compact control. While the dialog is open it listens to CompetitionsManager.Deleted and goes
 * back when the deleted timer belongs to its competition. Clean removes that subscription.
 */
using System;

public class KingdomsCompetitionWinnersDialog : CompactDialog
{
	public KingdomsCompetitionWinnersDialog(string prefabName = "EmptyDialogWithShading") : base(prefabName)
	{
	}

	public override void Clean()
	{
		base.Clean();
		// Without this removal the manager would keep the handler, and through it this dialog,
		// reachable after cleaning.
		CoreBase.Game.CompetitionsManager.Deleted -= new ParameterHandler<int>(this.EventDeleteHandler);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl dialogCaptionControl = base.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.DailyCompetitions_Dialog.BonusesForVictory, null, 0), -1);
		base.AddCompactControl(dialogCaptionControl);
		ModalBackground modalBackground = base.AddChild<ModalBackground>(new ModalBackground(), -1);
		this.AddSmallSpacing(modalBackground);
		KingdomsCompetitionWinnersInfo kingdomsCompetitionWinnersInfo = modalBackground.AddChild<KingdomsCompetitionWinnersInfo>(IoCSetup.Resolve<KingdomsCompetitionWinnersInfo>(new object[0]), -1);
		base.AddCompactControl(kingdomsCompetitionWinnersInfo);
		this.AddBigSpacing(modalBackground);
		// The parent panel's Update is deferred by one frame, after all the children above have
		// been added.
		Helper.Wait1Frame(new Action(base.ParentPanel.Update), null);
		CoreBase.Game.CompetitionsManager.Deleted += new ParameterHandler<int>(this.EventDeleteHandler);
	}

	protected virtual void AddSmallSpacing(DynamicControl bg)
	{
		VBorderSpacingControl vBorderSpacingControl = bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3), -1);
		base.AddCompactControl(vBorderSpacingControl);
	}

	protected virtual void AddBigSpacing(DynamicControl bg)
	{
		VBottomBorderSpacingControl vBottomBorderSpacingControl = bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(15), -1);
		base.AddCompactControl(vBottomBorderSpacingControl);
	}

	private void EventDeleteHandler(int timerId)
	{
		CompetitionData competitionData = base.Data.Get<CompetitionData>("competition");
		// Deletions of other timers are ignored, and so is any deletion when no competition is
		// stored in the data.
		if (competitionData == null || competitionData.TimerId != timerId)
		{
			return;
		}
		PanelManager.Back();
	}
}
