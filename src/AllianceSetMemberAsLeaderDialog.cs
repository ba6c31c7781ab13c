/*
 * Shaded dialog that hosts the leader confirmation. It adds a caption taken from the caption entry
 * of its Data, with a close button, then the resolved AllianceSetMemberAsLeaderDialogContent; the
 * parameterless constructor uses size 568 by 470.
 */
using Server;

public class AllianceSetMemberAsLeaderDialog : DynamicDialog
{
  public AllianceSetMemberAsLeaderDialog()
    : base("EmptyDialogWithShading", new Point(568, 470, 0))
  {
  }

  public AllianceSetMemberAsLeaderDialog(int widht, int height)
    : base("EmptyDialogWithShading", new Point(widht, height, 0))
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.AddChild<DialogCaptionControl>(new DialogCaptionControl((string) null, (string) null, 0){ Text = this.Data.Get<string>("caption"), CloseButtonVisible = true });
    this.AddChild<AllianceSetMemberAsLeaderDialogContent>(IoCSetup.Resolve<AllianceSetMemberAsLeaderDialogContent>(new object[0]));
  }
}
