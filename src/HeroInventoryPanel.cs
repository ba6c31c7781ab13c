/// <summary>The armour that fits one of the hero's slots (PanelManager.ShowHeroInventory).</summary>
public class HeroInventoryPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Forge_Dialog.Tab_Storage;
		AddChild(IoCSetup.Resolve<HeroInventoryPanelContent>());
	}
}
