/*
 * Adds a top border and a 7-unit spacer inside the background, and leaves small, bottom and scroll
 * spacing empty in the add-points panel.
 */
namespace Veltelix
{
	public class HeroSetsAddPointsPanel : global::HeroSetsAddPointsPanel
	{
		protected override void AddTopBorder()
		{
			AddChild<TopBorderControl>(new TopBorderControl(true));
		}

		protected override void AddTopSpacing()
		{
			Background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
		}

		protected override void AddSmallSpacing() 
		{
		}

		protected override void AddBottomSpacing()
        {
        }

        protected override void AddScrollSpacing()
        {
        }
	}
}
