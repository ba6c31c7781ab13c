/*
 * Builds a vertical block around a CraftArmorImproveBlock resolved through IoCSetup for the given
 * armor. The improve block sits between two 15-unit spacers, and material selections are passed on
 * to it.
 */
using DictionaryInfo;
using System.Collections.Generic;

public class CraftArmorBottomBlock : VerticalDynamicContent
{
	private readonly Armor _armor;

	protected CraftArmorImproveBlock _improveBlock;

	public CraftArmorBottomBlock(Armor armor) : base("EmptyControlWithBackground", 768)
	{
		this._armor = armor;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The armor is the resolver's constructor argument, and the block has to be resolved here
		// because AddBottomBlock reads _improveBlock.
		this._improveBlock = IoCSetup.Resolve<CraftArmorImproveBlock>(new object[]
		{
			this._armor
		});
		this.AddUpSpacing();
		this.AddBottomBlock();
		this.AddBottomSpacing();
		this.Update();
	}

	protected virtual void AddBottomBlock()
	{
		base.AddChild<CraftArmorImproveBlock>(this._improveBlock, -1);
	}

	protected virtual void AddUpSpacing()
	{
		base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15), -1);
	}

	protected virtual void AddBottomSpacing()
	{
		base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15), -1);
	}

	/// <summary>
	/// CreateControls must run first, because _improveBlock stays null until then.
	/// </summary>
	public void UpdatePercentage(Dictionary<MaterialSlot, CraftSelectedMaterial> selectedMaterials)
	{
		this._improveBlock.UpdatePercentage(selectedMaterials);
	}
}
