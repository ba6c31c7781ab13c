/*
 * Supplies null for both background spacing hooks of the name-change panel.
 */
namespace Veltelix
{
	public class ChangePlayerNamePanel: global::ChangePlayerNamePanel
	{
		protected override DynamicControl BackgroundTopSpacing()
        {
            return null;
        }

		protected override DynamicControl BackgroundBottomSpacing()
        {
            return null;
        }
	}
}
