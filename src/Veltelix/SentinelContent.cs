/*
 * Sentinel content adds a TopBorderControl before its scroll.
 */
namespace Veltelix
{
	public class SentinelContent : global::SentinelContent
	{
		protected override void BeforeScrollSpacing()
		{
			AddChild(new TopBorderControl(true));
		}
	}
}
