/// <summary>
/// Builds the add-contact dialog: a caption, then a modal background holding 20 units of top
/// spacing, the user info control, a gap, the comment control and 12 units of bottom spacing. Every
/// piece except the background itself is registered through AddCompactControl.
/// </summary>
public class AddContactDialog : CompactDialog
{
    private const int BOTTOM_BORDER = 12;

    public AddContactDialog()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        AddCompactControl(this.AddChild(
            new DialogCaptionControl(Language.Information_AboutOtherPlayers_Dialog.AddContact, null)));
        
        ModalBackground mb = this.AddChild(new ModalBackground());
        
        AddCompactControl(mb.AddChild(new VBorderSpacingControl(20)));
        
        AddCompactControl(mb.AddChild<AddContactUserInfoControl>());
        
        AddSpacing(mb);
        
        AddCompactControl(mb.AddChild<AddContactUserCommentControl>());
        
        AddCompactControl(mb.AddChild(new VBottomBorderSpacingControl(BOTTOM_BORDER)));
    }

    /// <summary>
    /// Default gap of 4 units between the info and comment controls; subclasses can override it.
    /// </summary>
    protected virtual void AddSpacing(DynamicControl layout)
    {
        AddCompactControl(layout.AddChild(new VBorderSpacingControl(4)));
    }
}
