using EZData;

/// <summary>
/// How to get more crafting materials, shown when the forge lacks them.
/// </summary>
public class MaterialInfoPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Common.GetMaterial;
		var bg = AddChild(new BackgroundControl());
		bg.AddChild(new MaterialInfoContent());
	}
}
