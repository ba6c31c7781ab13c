/*
 * Vertical cheats panel; the layout type is set before base.CreateControls runs.
 */
namespace CheatsGuiControls
{
	public class Background : CheatsPanelControl
	{
		public Background() : base("Background") {
		}
		
		protected override void CreateControls()
		{
			_layoutType = LayoutType.Vertical;
			base.CreateControls();
		}
	}
}
