/// <summary>
/// The forge's storage tab: the armour the player keeps, in a row that fills the tab. Subclasses
/// add the controls above it and the spacing beside it.
/// </summary>
public class StorehouseContent : DynamicControl
{
	public StorehouseContent(string prefabName = "EmptyControlWithBackground")
		: base(prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddTopControls();
		var layout = AddChild(new FlexibleHorizontalLayout());
		layout.IsFlexibleWidth = layout.IsFlexibleHeight = true;
		AddHorizontalSpacing(layout);
		layout.AddChild(new StorehouseArmorsBlockContent());
		AddHorizontalSpacing(layout);
	}

	protected virtual void AddTopControls()
	{
	}

	protected virtual void AddHorizontalSpacing(FlexibleHorizontalLayout layout)
	{
		layout.AddChild(new SpacingControl(8, 0));
	}
}
