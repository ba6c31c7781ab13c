/*
 * Puts a TopBorderControl above boost panel content. The bottom border hook is an empty override,
 * so it adds nothing.
 */
namespace Veltelix
{
	public class BoostPanelContentHelper : IBoostPanelContentHelper
	{
		public void AddTopBorder(DynamicControl content)
		{
			content.AddChild(new TopBorderControl(true));
		}

		public void AddBottomBorder(DynamicControl content)
		{
		}
	}
}
