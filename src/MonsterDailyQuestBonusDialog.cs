/*
 * Builds a compact dialog with a caption over a modal background that holds top spacing, a bonus
 * control resolved from the IoC container and overridable bottom spacing. It listens to the
 * competitions manager and goes back when a deleted timer matches the bound competition. The
 * handler is added in CreateControls and removed in Clean, so the two calls pair up.
 */
using EZDataBinding;

public class MonsterDailyQuestBonusDialog : CompactDialog
{
    public MonsterDailyQuestBonusDialog() : base("EmptyDialogWithShading")
    {
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.Deleted -= EventDeleteHandler;        
    }


    protected override void CreateControls()
    {
        base.CreateControls();

        AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.InvadersReport_Dialog.InvadersCaption)));
        ModalBackground bg = AddChild<ModalBackground>(new ModalBackground());
        AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3)));
        AddCompactControl(bg.AddChild<MonsterDailyQuestBonusControl>(IoCSetup.Resolve<MonsterDailyQuestBonusControl>()));
        AddBottomSpacing(bg);
        CoreBase.Game.CompetitionsManager.Deleted += EventDeleteHandler;
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(15)));
    }

    void EventDeleteHandler(int timerId)
    {
        CompetitionData compData = Data.Get<CompetitionData>("competition");
        // Keeps the dialog open when no competition is bound or the deleted timer belongs to
        // another competition.
        if (compData == null || compData.TimerId != timerId) return;

        PanelManager.Back();
    }
   
}
