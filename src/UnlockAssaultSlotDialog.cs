/*
 * Builds an unlock-slot dialog with a caption and resolved content, reads "assaultData" from the
 * bound data, and subscribes to assault and alliance events so it can close itself. It closes on
 * alliance removal, on any assault update with Rejected status, or on the deletion of the assault
 * whose id matches the stored one. Clean removes all three subscriptions.
 */
using Data;

public class UnlockAssaultSlotDialog : DynamicDialog
{
    private AssaultData _assaultData;

    #region Constructors and Destructors

    /// <summary>
    /// A null point falls back to 570 by 510.
    /// </summary>
    public UnlockAssaultSlotDialog(Point p = null) : base("EmptyDialogWithShading", p ?? new Point(570, 510))
    {
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
        CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
    }
    #endregion

    #region Methods

    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl taskCaption = new DialogCaptionControl(Language.OnslaughtMoreDetailed_Dialog.Connected_Win_Name_DeblockSlot);
        AddChild(taskCaption);

        UnlockAssaultSlotContent block = IoCSetup.Resolve<UnlockAssaultSlotContent>();
        AddChild(block);
        // Read before the event subscriptions below, so the delete handler always has the stored
        // assault to compare against.
        _assaultData = Data.Get<AssaultData>("assaultData");

        CoreBase.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
        CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
    }

    private void AllianceChangedHandler(UpdateTypes v)
    {
        if (v == UpdateTypes.Remove)
        {
            PanelManager.Close(this);
        }
    }

    private void AssaultUpdateHandler(AssaultData v)
    {
        // Checks the status of whichever assault was updated, not only the stored one.
        if (v.Status == Braredex.Vikings.Server.API.Dictionary.AssaultStatus.Rejected)
        {
            PanelManager.Close(this);
        }
    }

    private void AssaultDeleteHandler(string v)
    {
        if (_assaultData.Id == v)
        {
            PanelManager.Close(this);
        }
    }

    #endregion
}
