/// <summary>
/// Shows a 570 by 510 shaded dialog built from a caption control followed by a bookmarks content
/// control, added as children in that order.
/// </summary>
public class MoreBookmarksDialog : DynamicDialog
{
    public MoreBookmarksDialog()
        : base("EmptyDialogWithShading", new Point(570, 510))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var caption = new DialogCaptionControl(Language.OnslaughtMoreDetailed_Dialog.Connected_Win_Name_DeblockSlot);
        AddChild(caption);

        var content = new MoreBookmarksContent();
        AddChild(content);
    }
}
