/// <summary>
/// Captioned panel hosting the resolved boost list content.
/// </summary>
public class BoostPanel : CaptionPanel
{
	protected override void CreateControls() {
		base.CreateControls();
		this.Caption = Language.Common.Boosts;
		this.AddChild(IoCSetup.Resolve<BoostPanelContent>(new object[0]), -1);
	}
}
