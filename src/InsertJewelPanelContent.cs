/// <summary>
/// The content of InsertJewelPanel: the armour piece (PanelData.ArmorData), its jewel slots and
/// its bonuses; choosing a jewel for a slot goes on from the slots.
/// </summary>
public class InsertJewelPanelContent : DynamicControl
{
	private Scroll _scroll;

	public InsertJewelPanelContent()
		: base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		_scroll = AddChild(new Scroll());
		_scroll.AddChild(IoCSetup.Resolve<EnemyArmorDescriptionBlock>());
		_scroll.AddChild(new VBorderSpacingControl(5));
		_scroll.AddChild(new ArmorJewelBlock());
		_scroll.AddChild(new VBorderSpacingControl(5));
		_scroll.AddChild(IoCSetup.Resolve<ArmorBonusBlock>());
	}

	public override void Clean()
	{
		_scroll = null;
		base.Clean();
	}
}
