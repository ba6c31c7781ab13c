/*
 * Adds a top border control to the hero characteristics panel.
 */
namespace Veltelix
{
	public class HeroCharacteristicsPanel : global::HeroCharacteristicsPanel
	{
        protected override void TopBorder()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true));
        }
    }
}
