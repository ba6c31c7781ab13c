/*
 * Captioned panel driven by panel data. "captionName" sets the caption, and on each Reset the
 * "itemType" and "itemGroup" entries decide whether Content rebuilds its items for that group. The
 * helper is resolved lazily on first use, and subclasses can replace how the content is created
 * and rebuilt.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class RequirementItemPanel : CaptionPanel
{
    private IRequirementItemPanelHelper _requirementItemPanelHelper;

    public RequirementItemPanel()
    {
    }

    protected RequirementItemContent Content { get;  set; }

    protected IRequirementItemPanelHelper PanelHelper
    {
        // Resolved on first access and cached afterwards.
        get { return _requirementItemPanelHelper ?? (_requirementItemPanelHelper = IoCSetup.Resolve<IRequirementItemPanelHelper>()); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        PanelHelper.AddTopBorder(this);

        Caption = Data.Get<string>("captionName");

        CreateContent();
    }

    protected override void Reset()
    {
        base.Reset();

        RebuildItems();
    }

    protected virtual void CreateContent()
    {
        Content = new RequirementItemContent();

        AddChild(Content);
    }

    protected virtual void RebuildItems()
    {
        ItemType itemType = Data.Get<ItemType>("itemType");

        // If either value is None, nothing is rebuilt and the current items stay as they are.
        if (itemType == ItemType.None)
        {
            return;
        }

        ItemGroup itemGroup = Data.Get<ItemGroup>("itemGroup");

        if (itemGroup == ItemGroup.None)
        {
            return;
        }
             
        Content.RebuildItems(itemGroup);
    }
}
