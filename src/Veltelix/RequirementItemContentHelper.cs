/*
 * Adds a VBorderSpacingControl of 7 as upper spacing to requirement item content.
 */
namespace Veltelix
{
	public class RequirementItemContentHelper : IRequirementItemContentHelper
	{
		public void AddUpSpacing(DynamicControl content)
		{
			content.AddChild(new VBorderSpacingControl(7));
		}
	}
}
