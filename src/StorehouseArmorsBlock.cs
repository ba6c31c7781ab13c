/*
 * Vertical block that, in CreateControls, resolves a StorehouseArmorsBlockContent through IoCSetup
 * and adds it as a child.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class StorehouseArmorsBlock : VerticalDynamicContent
{
    private StorehouseArmorsBlockContent _content;

    public StorehouseArmorsBlock(ProtectionType type) : base("EmptyControl", 768)
    {
        _layoutType = LayoutType.Vertical;
    }

	protected override void CreateControls()
	{
	    base.CreateControls();
        _content = IoCSetup.Resolve<StorehouseArmorsBlockContent>();
        AddChild(_content);
	}
}
