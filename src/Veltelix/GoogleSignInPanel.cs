/*
 * Adds a top border to the sign-in panel and puts an 8-unit spacer inside the given background.
 */
namespace Veltelix
{
	public class GoogleSignInPanel : global::GoogleSignInPanel
	{
		protected override void AddTopBorder()
		{
			AddChild<TopBorderControl>(new TopBorderControl(true));
		}

		protected override void AddTopSpacing(DynamicControl bg)
		{
			bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8));
		}
	}
}
