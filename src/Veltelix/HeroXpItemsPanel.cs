/*
 * Adds a top border and a 5-unit spacer inside the background of the experience item panel, and
 * leaves bottom and item spacing empty.
 */
namespace Veltelix
{
	public class HeroXpItemsPanel : global::HeroXpItemsPanel
	{
        protected override void TopBorder()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true));
        }

		protected override void AddTopSpacing()
		{
			_background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
		}

		protected override void AddBottomSpacing()
        {
        }

        protected override void AddSpacing()
        {
        }
	}
}
