/*
 * Compact dialog showing a kingdom's data: a caption, then inside a modal background a top spacer,
 * an optional enemy-kingdom block, the KingdomInfoControl and a bottom spacer. The world block
 * appears only while a kingdom competition is active and the "KingdomData" panel value's id equals
 * the competition's enemy kingdom id. Spacing is supplied by virtual methods so subclasses can
 * change gaps without rewriting CreateControls.
 */
using Data;

public class KingdomInfoDialog : CompactDialog
{
	public KingdomInfoDialog() : base("EmptyDialogWithShading")
	{
	}
	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl dialogCaptionControl = new DialogCaptionControl(Language.Kingdom_Dialog.Connected_Win_Name_DataOfKingdom, (string)null, 0);
		base.AddCompactControl(base.AddChild<DialogCaptionControl>(dialogCaptionControl));
		ModalBackground modalBackground = base.AddChild<ModalBackground>(new ModalBackground());
		this.AddTopSpacing(modalBackground);
		bool flag = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive;
		if (flag)
		{
			// KingdomData is read only inside an active competition, so outside one the panel
			// value is not required.
			KingdomData kingdomData = base.Data.Get<KingdomData>("KingdomData");
			bool flag2 = kingdomData.KingdomId == CoreBase.Game.CompetitionsManager.EnemyKingdomId;
			if (flag2)
			{
				this.AddEnemyKingdomSpacing(modalBackground);
				// The enemy spacer goes before this block, so it adds a gap only when the block is
				// shown.
				base.AddCompactControl(modalBackground.AddChild<WorldKingdomInfoBlock>());
			}
		}
		KingdomInfoControl kingdomInfoControl = IoCSetup.Resolve<KingdomInfoControl>(new object[0]);
		base.AddCompactControl(modalBackground.AddChild<KingdomInfoControl>(kingdomInfoControl));
		this.AddBottomSpacing(modalBackground);
	}
	protected virtual void AddTopSpacing(DynamicControl bg)
	{
		base.AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6)));
	}
	protected virtual void AddEnemyKingdomSpacing(DynamicControl bg)
	{
		base.AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11)));
	}
	protected virtual void AddBottomSpacing(DynamicControl bg)
	{
		base.AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12)));
	}
}
