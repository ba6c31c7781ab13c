/// <summary>
/// Builds the dialog shown after a Facebook login. It adds a caption, then inside a modal
/// background a spacer of 15, the MeetPlayerFBLoggedInBlock, and a spacer of 11, each registered
/// through AddCompactControl in that order.
/// </summary>
internal class MeetPlayerFBLoggedInPanel : CompactDialog
{
    public MeetPlayerFBLoggedInPanel()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.AcquaintanceWithPlayer_Dialog.Win_Name)));

        ModalBackground item = this.AddChild<ModalBackground>(new ModalBackground());

        AddCompactControl(item.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15)));
        AddCompactControl(item.AddChild<MeetPlayerFBLoggedInBlock>(new MeetPlayerFBLoggedInBlock()));
        AddCompactControl(item.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11)));
    }
}
