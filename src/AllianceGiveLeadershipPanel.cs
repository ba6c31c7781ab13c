
/// <summary>
/// Caption panel for transferring leadership: sets the caption, runs the empty TopBorder hook, then
/// adds the resolved content control.
/// </summary>
public class AllianceGiveLeadershipPanel : CaptionPanel
{
  protected override void CreateControls()
  {
    base.CreateControls();
    this.Caption = Language.Alliance_PlayerIn_TransferPower_Screen.Win_Name;
    this.TopBorder();
    this.AddChild<AllianceGiveLeadershipPanelContent>(IoCSetup.Resolve<AllianceGiveLeadershipPanelContent>(new object[0]));
  }

  protected virtual void TopBorder()
  {
  }
}
