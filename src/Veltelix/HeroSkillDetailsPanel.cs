/*
 * Adds a top border control to the skill details panel.
 */
namespace Veltelix
{
	public class HeroSkillDetailsPanel : global::HeroSkillDetailsPanel
	{
        protected override void TopBorder()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true));
        }
    }
}
