/// <summary>
/// The forge's materials tab: the block that combines materials into better ones, and the
/// player's materials, a tap on one putting it into the block.
/// </summary>
public class CombinationContent : DynamicControl
{
	public CombinationContent()
		: base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddChild(new TopBorderControl(true));
		var scroll = AddChild<Scroll>();
		var combination = scroll.AddChild(IoCSetup.Resolve<CombinationBlock>());
		var materials = AddChild(new MaterialsBlock());
		materials.OnMaterialClickEvent += (id, classType, count) =>
		{
			combination.SetNewMaterial(id, classType, count);
			materials.HighlightChosenMaterial(id, classType, count);
		};
	}
}
