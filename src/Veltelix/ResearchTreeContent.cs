/*
 * Research tree content for one class, built with EmptyControl, with a VBorderSpacingControl of 7
 * on top.
 */
namespace Veltelix
{
	public class ResearchTreeContent : global::ResearchTreeContent
	{
		public ResearchTreeContent(ResearchClass researchClass) : base(researchClass, "EmptyControl")
		{
		}

		protected override void TopSpacing()
		{
			AddChild(new VBorderSpacingControl(7));
		}
	}
}
