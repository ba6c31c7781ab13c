/*
 * Puts the top border on the tab control rather than the panel, and picks icon sprites: red_btn
 * for monsters, blue_icon otherwise.
 */
namespace Veltelix
{
	public class HeroSkillsCategoryPanel : global::HeroSkillsCategoryPanel
	{
		protected override void TopBorder()
        {
            _tab.AddChild<TopBorderControl>(new TopBorderControl(true));
        }

		protected override string SetIconsName(bool isMonster)
		{
			return isMonster ? "red_btn" : "blue_icon";
		}
	}
}
