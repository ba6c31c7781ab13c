/*
 * Gives the research class list a VBorderSpacingControl of 7 on top, and no bottom spacing.
 */
namespace Veltelix
{
	public class ResearchClassListContent : global::ResearchClassListContent
	{
		protected override void TopSpacing()
		{
			AddChild(new VBorderSpacingControl(7));
		}

		protected override void BottomSpacing()
		{
		}
	}
}
