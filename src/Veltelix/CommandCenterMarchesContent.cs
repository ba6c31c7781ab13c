/*
 * Top spacing of the marches content is a TopBorderControl, and bottom spacing adds nothing.
 */
namespace Veltelix
{
	public class CommandCenterMarchesContent : global::CommandCenterMarchesContent
	{
		protected override void TopSpacing()
		{
			AddChild(new TopBorderControl(true));
		}

		protected override void BottomSpacing()
		{
		}
	}
}
