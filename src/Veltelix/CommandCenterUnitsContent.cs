/*
 * Spaces the units content with a TopBorderControl on top and a VBorderSpacingControl of 7 at the
 * tab description. Another one of 7 goes inside the units control passed in, and nothing is added
 * at the bottom.
 */
namespace Veltelix
{
	public class CommandCenterUnitsContent : global::CommandCenterUnitsContent
	{
		protected override void TopSpacing()
		{
			AddChild(new TopBorderControl(true));
		}

		protected override void TabDescriptionSpacing()
		{
			AddChild(new VBorderSpacingControl(7));
		}

		protected override void UnitsSpacing(DynamicControl control)
		{
			control.AddChild(new VBorderSpacingControl(7));
		}

		protected override void BottomSpacing()
		{
		}
	}
}
