/*
 * Captioned panel showing the IoC-resolved catalog content; TopBorder is an empty hook for
 * subclasses.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceCatalogPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.ClanStore_Dialog.ItemCatalogue;
		TopBorder();
		AddChild(IoCSetup.Resolve<AllianceCatalogContent>());
	}

	protected virtual void TopBorder()
	{
	}
}
