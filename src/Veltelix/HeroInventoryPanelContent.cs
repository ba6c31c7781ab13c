/*
 * Builds the inventory content on the background-with-border prefab. It adds a top border plus a
 * 7-unit spacer and leaves bottom and between-item spacing empty.
 */
namespace Veltelix
{
	public class HeroInventoryPanelContent : global::HeroInventoryPanelContent
	{
		public HeroInventoryPanelContent() : base("EmptyControlWithBackgroundAndTopBorder")
		{
		}

		protected override void AddTopControl()
		{
			AddChild<TopBorderControl>(new TopBorderControl(true));
			AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
		}

		protected override void AddBottomSpacing()
		{
		}

		protected override void AddBetweenItemsSpacing()
		{
		}
	}
}
