/*
 * Adds a TopBorderControl before the scroll. AfterScrollSpacing is left empty, so it adds no
 * controls after the scroll.
 */
namespace Veltelix
{
	public class CommonBuildingContentHelper : global::CommonBuildingContentHelper
	{
		public override void BeforeScrollSpacing(DynamicControl control)
		{
			control.AddChild<TopBorderControl>(new TopBorderControl(true));
		}

		public override void AfterScrollSpacing(DynamicControl control)
		{
		}

	}
}
