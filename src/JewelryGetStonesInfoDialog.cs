/*
 * Dialog for a player short of stones. It adds a caption, then a background resolved through
 * IoCSetup, and nests the stones info block inside that background rather than in the dialog
 * itself.
 */
using UnityEngine;

public class JewelryGetStonesInfoDialog : DynamicDialog
{
    private DialogCaptionControl _caption;
    private DynamicControl _back;

    public JewelryGetStonesInfoDialog() : base("EmptyDialogWithShading", new Point(590, 434)) { }

    protected override void CreateControls()
    {
        base.CreateControls();

        _caption = new DialogCaptionControl(Language.Common.DialogNotEnoughStoneCaption, null);
        AddChild(_caption);

        AddChild(_back = IoCSetup.Resolve<JewelryGetStonesBackground>());
        _back.AddChild(new JewelryGetStonesBlock());
    }
}
