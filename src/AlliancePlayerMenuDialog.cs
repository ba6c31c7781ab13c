/*
 * Builds the member menu dialog: a caption bar read from the panel data's "caption" entry, with a
 * close button, followed by the member menu content resolved from the container.
 */
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;

public class AlliancePlayerMenuDialog : DynamicDialog
{
    public AlliancePlayerMenuDialog()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
                
        DialogCaptionControl captionPanel = new DialogCaptionControl();
        captionPanel.Text = Data.Get<string>("caption");
        captionPanel.CloseButtonVisible = true;
        AddChild(captionPanel);

        AddChild(IoCSetup.Resolve<AlliancePlayerMenuDialogContent>());
    }
}
