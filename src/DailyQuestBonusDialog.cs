/*
 * Shows the daily competition bonus dialog: a caption, then a modal background holding top
 * spacing, a DailyQuestBonusControl resolved through IoCSetup, and bottom spacing, each registered
 * with AddCompactControl. While the dialog exists it listens to CompetitionsManager.Deleted and
 * goes back when the deleted timer id matches the "competition" in Data. Clean removes that
 * subscription.
 */
using System.Linq.Expressions;
using EZData;
using UnityEngine;

public class DailyQuestBonusDialog : CompactDialog
{
	public DailyQuestBonusDialog() : base("EmptyDialogWithShading")
	{
	}

	public Collection<MonsterItem> Skins
	{
		get
		{
			return this._privateSkins;
		}
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.Deleted -= this.EventDeleteHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.AddCompactControl(base.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.DailyCompetitions_Dialog.Bonus, null, 0), -1));
		ModalBackground modalBackground = base.AddChild<ModalBackground>(new ModalBackground(), -1);
		base.AddCompactControl(modalBackground.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3), -1));
		base.AddCompactControl(modalBackground.AddChild<DailyQuestBonusControl>(IoCSetup.Resolve<DailyQuestBonusControl>(new object[0]), -1));
		this.AddBottomSpacing(modalBackground);
		CoreBase.Game.CompetitionsManager.Deleted += this.EventDeleteHandler;
	}

	/// <summary>
	/// Virtual so subclasses can change the 15-unit bottom spacing.
	/// </summary>
	protected virtual void AddBottomSpacing(DynamicControl bg)
	{
		base.AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(15), -1));
	}

	private void EventDeleteHandler(int timerId)
	{
		CompetitionData competitionData = base.Data.Get<CompetitionData>("competition");
		// If no competition is in Data, or another competition's timer was deleted, the dialog
		// stays open.
		if (competitionData == null || competitionData.TimerId != timerId)
		{
			return;
		}
		PanelManager.Back();
	}

	private readonly Collection<MonsterItem> _privateSkins = new Collection<MonsterItem>(false);
}
