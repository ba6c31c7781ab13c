/*
 * Uses a SpacingControl built with 20 and 62 as the bottom border.
 */
namespace Veltelix
{
	public class SentinelButtons : global::SentinelButtons
	{
		protected override void AddBottomBorder()
		{
			AddChild<SpacingControl>(new SpacingControl(20, 62));
		}
	}
}
