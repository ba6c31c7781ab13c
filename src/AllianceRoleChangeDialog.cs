/*
 * A shaded dialog shell for changing a member's position, sized 570 by 815 by default or as given.
 * It holds a caption with a close button, followed by the resolved
 * AllianceRoleChangeDialogContent.
 */
using EZData;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;


public class AllianceRoleChangeDialog : DynamicDialog
{
    public AllianceRoleChangeDialog() : base("EmptyDialogWithShading", new Point(570, 815))
    {
    }

    public AllianceRoleChangeDialog(int width, int height) : base("EmptyDialogWithShading", new Point(width, height))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var caption = new DialogCaptionControl();
        caption.Text = Language.Alliance_PlayerIn_Dialog.ChangingPositions;
        caption.CloseButtonVisible = true;

        AddChild(caption);
        AddChild(IoCSetup.Resolve<AllianceRoleChangeDialogContent>());
    }
}
