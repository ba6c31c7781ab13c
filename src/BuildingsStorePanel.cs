/// <summary>
/// Captioned panel showing the buildings store content resolved from the container.
/// </summary>
public class BuildingsStorePanel : CaptionPanel
{
	protected override void CreateControls() {
		base.CreateControls();
		this.Caption = Language.Buildings_Store_Dialog.WindowName;
		this.AddChild(IoCSetup.Resolve<BuildingStoreContent>(new object[0]), -1);
	}
}
