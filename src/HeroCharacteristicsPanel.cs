/// <summary>The panel of the hero's characteristics. Subclasses add the border under the caption.</summary>
public class HeroCharacteristicsPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Units_Dialog.Characteristics;
		TopBorder();
		AddChild(IoCSetup.Resolve<HeroCharacteristicsContent>());
	}

	protected virtual void TopBorder()
	{
	}
}
