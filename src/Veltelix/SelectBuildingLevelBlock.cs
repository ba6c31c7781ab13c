/*
 * Passes the panel data and SentinelPanel/SelectBuildingLevelBlock to the base. The block is
 * spaced by a VBorderSpacingControl of 7 both before and after.
 */
namespace Veltelix
{
	public class SelectBuildingLevelBlock : global::SelectBuildingLevelBlock
	{
		public SelectBuildingLevelBlock(PanelData data) : base(data, "SentinelPanel/SelectBuildingLevelBlock")
		{
		}

		protected override void BeforeSpacing()
		{
			AddChild(new VBorderSpacingControl(7));
		}

		protected override void AfterSpacing()
		{
			AddChild(new VBorderSpacingControl(7));
		}
	}
}
