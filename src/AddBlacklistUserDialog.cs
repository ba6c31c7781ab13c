/// <summary>
/// Builds the block-player confirmation dialog: a caption, then a modal background holding top
/// spacing, a warning question, a separator, a comment control and bottom spacing, in that order.
/// Subclasses decide the top spacing and separator, and may replace the default 12-unit bottom
/// spacing. The caption and the background's children are registered through AddCompactControl, but
/// the background itself is not.
/// </summary>
public abstract class AddBlacklistUserDialog : CompactDialog
{
    private const int BOTTOM_BORDER = 12;

    protected abstract void AddTopSpacing(DynamicControl layout);

    protected abstract void AddSeparator(DynamicControl layout);

    protected AddBlacklistUserDialog()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        AddCompactControl(
            this.AddChild(
                new DialogCaptionControl(Language.Information_AboutOtherPlayers_Dialog.BlockPlayer, null)));
        
        ModalBackground mb = this.AddChild(new ModalBackground());
        
        AddTopSpacing(mb);
        
        AddCompactControl(mb.AddChild(new WarningQuestionControl
            {
                MessageCaption = Language.Information_AboutOtherPlayers_Dialog.YouSureYouWantToBlockThisPlayer,
                WarningCaption = Language.Information_AboutOtherPlayers_Dialog.BlockedPlayerWontSendYouLettersAndYouWontSeeHisChatMessages
            }));
        
        AddSeparator(mb);
        
        AddCompactControl(mb.AddChild<AddBlacklistUserCommentControl>());
        
        AddBottomSpacing(mb);
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(BOTTOM_BORDER)));
    }
}
