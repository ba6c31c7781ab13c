/*
 * Shows an attention dialog for jewel slot problems: a caption, an IoC-resolved background and a
 * message content block inside it, resized once all are attached.
 */
using Data;

public class JewelSlotAlertDialog : DynamicDialog
{
    private DynamicControl _back;

    public JewelSlotAlertDialog()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        var info = new DialogCaptionControl(Language.Message.Attention, "DialogCaption");
        AddChild(info);
        _back = IoCSetup.Resolve<JewelrySlotAlertBackground>();
        AddChild(_back);
        var content = new JewelSlotAlertDialogContent();
        _back.AddChild(content);
        // Width follows the dialog's preferred width while the height stays at the background
        // widget's current height.
        _back.SetRect((int) (PreferableSize.X), (int) (_back.UIWidget.height));
    }
}
