/*
 * Shows a captioned panel whose caption comes from the "captionName" panel data and whose body is
 * items content resolved from the IoC container; each Reset rebuilds that content for the
 * "itemGroup" in the data.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class VipItemsPanel : CaptionPanel
{
    private VipItemsContent _vipShopContent;

    public VipItemsPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        this.Caption = this.Data.Get<string>("captionName");
        _vipShopContent = IoCSetup.Resolve<VipItemsContent>();
        this.AddChild(_vipShopContent);
    }

    protected override void Reset()
    {
        base.Reset();

        // RebuildItems uses _vipShopContent, so it depends on CreateControls having run before
        // Reset.
        RebuildItems();
    }

    private void RebuildItems()
    {
        var itemType = this.Data.Get<ItemType>("itemType");
        // If either itemType or itemGroup is INVALID, the rebuild is skipped and the current items
        // stay.
        if (itemType == ItemType.INVALID)
        {
            return;
        }
        var itemGroup = this.Data.Get<ItemGroup>("itemGroup");
        if (itemGroup == ItemGroup.INVALID)
        {
            return;
        }
        _vipShopContent.RebuildItems(itemGroup);
    }
}
