/*
 * Puts a TopBorderControl above boost shop panel content. Its bottom border hook adds nothing.
 */
namespace Veltelix
{
	public class BoostShopPanelContentHelper : IBoostShopPanelContentHelper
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
