/*
 * Overrides BuildingStoreContent's top border hook to add a TopBorderControl.
 */
namespace Veltelix
{
	public class BuildingStoreContent : global::BuildingStoreContent
	{
		protected override void AddTopBorder()
		{
			AddChild(new TopBorderControl(true));
		}
	}
}
