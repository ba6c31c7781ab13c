/*
 * Builds the march detail panel's background as a TopBorderControl followed by a
 * BackgroundControl, which is kept in _background. No bottom border is added.
 */
namespace Veltelix
{
	public class CommandCenterMarchDetailPanel : global::CommandCenterMarchDetailPanel
	{
		protected override void CreateBackgrond()
		{
			AddChild(new TopBorderControl(true));
			_background = AddChild(new BackgroundControl());
		}

		protected override void AddBottomBorder()
		{
		}
	}
}
