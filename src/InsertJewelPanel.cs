/*
 * Caption panel that sets the jewel-cache tab caption, calls the overridable TopBorder hook, then
 * adds IoC-resolved InsertJewelPanelContent.
 */
using UnityEngine;

public class InsertJewelPanel : CaptionPanel
{
    public InsertJewelPanel()
    {
	}

    protected override void CreateControls()
    {
		base.CreateControls();
        PanelCaption = Language.Jewellery_Dialog.TabName_Cache;
        TopBorder();
		this.AddChild<InsertJewelPanelContent>(IoCSetup.Resolve<InsertJewelPanelContent>(), -1);
	}

	protected virtual void TopBorder()
	{
	}
}
