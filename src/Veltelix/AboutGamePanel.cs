/*
 * Builds the about-game panel from a background loaded with the "AboutGame/BackHelp" path, a
 * TopBorderControl, and an AboutGameBlock placed inside the background with flexible height.
 */
namespace Veltelix
{
	public class AboutGamePanel : global::AboutGamePanel
	{
		protected override DynamicControl CreateBackground()
		{
			return AddChild<BackgroundControlWithPanel>(new BackgroundControlWithPanel("AboutGame/BackHelp"));
		}

		protected override void AddTopBorder()
		{
			AddChild<TopBorderControl>(new TopBorderControl(true));
		}

		protected override void AddInfoBlock(DynamicControl bg)
		{
			AboutGameBlock ctrl = bg.AddChild<AboutGameBlock>(new AboutGameBlock());
			// Lets the block grow to fit its content.
			ctrl.IsFlexibleHeight = true;
		}
	}
}
