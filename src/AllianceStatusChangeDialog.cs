/// <summary>
/// Shaded dialog, 565×584 unless a size is given, with a caption read from the "caption" data entry
/// and no close button, placed above an AllianceStatusChangeDialogContent that does the editing.
/// </summary>
public class AllianceStatusChangeDialog : DynamicDialog {
    
    public AllianceStatusChangeDialog()
        : base("EmptyDialogWithShading", new Point(565, 584)) {
    }

    public AllianceStatusChangeDialog(int width, int height)
        : base("EmptyDialogWithShading", new Point(width, height)) {
    }

    protected override void CreateControls() {
        base.CreateControls();
        DialogCaptionControl caption = new DialogCaptionControl();
        caption.Text = Data.Get<string>("caption");
        caption.CloseButtonVisible = false;
        AddChild(caption);
        AddChild(new AllianceStatusChangeDialogContent());

    }
}
