/// <summary>
/// Builds the dialog that holds MeetPlayerBlock. It adds a caption, then inside a modal background
/// a spacer of 15, the block, and a spacer of 11, each registered through AddCompactControl in that
/// order.
/// </summary>
internal class MeetPlayerPanel : CompactDialog
{
    public MeetPlayerPanel()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.AcquaintanceWithPlayer_Dialog.Win_Name)));

        ModalBackground item = this.AddChild<ModalBackground>(new ModalBackground());

        AddCompactControl(item.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15)));
        AddCompactControl(item.AddChild<MeetPlayerBlock>(new MeetPlayerBlock()));
        AddCompactControl(item.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11)));
    }
}
