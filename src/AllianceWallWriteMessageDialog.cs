/// <summary>
/// Alliance wall write message dialog.
/// </summary>
public class AllianceWallWriteMessageDialog : DynamicDialog
{
    /// <summary>
    /// Default dialog size of 570 by 506.
    /// </summary>
    public AllianceWallWriteMessageDialog()
        : base("EmptyDialogWithShading", new Point(570, 506))
    {
    }

    /// <summary>
    /// Lets callers choose a different size.
    /// </summary>
    public AllianceWallWriteMessageDialog(int width, int height)
        : base("EmptyDialogWithShading", new Point(width, height))
    {
    }

    #region Methods

    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl dialogCaptionControl = new DialogCaptionControl();
        // The caption comes from the "caption" panel data entry, which WriteMessageHandler sets
        // together with "allianceId".
        dialogCaptionControl.Text = Data.Get<string>("caption");
        dialogCaptionControl.CloseButtonVisible = true;
        AddChild(dialogCaptionControl);

        AddChild(IoCSetup.Resolve<AllianceWallWriteMessageDialogContent>());
    }
    #endregion
}
