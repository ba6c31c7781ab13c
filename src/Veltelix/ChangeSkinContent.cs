/*
 * Customises the hero skin screen. It colours the description around the item name, adds no
 * placeholder skins, and springs the icon scroll toward the chosen tile.
 */
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

namespace Veltelix
{
	public class ChangeSkinContent : global::ChangeSkinContent
	{
		private const int SKIN_TILE_WIDTH = 112;
		private const int SCROLL_VIEW_CENTER_X = -61;
		private const int SCROLL_VIEW_CENTER_Y = -50;

		protected override void SetDescriptionText()
		{
			Description = "[818080]" +
				string.Format(Language.PalaceWarrior_ChangeHeroAppearance_Screen.WithHelpOfItemChangingAppearanceYouAtAnyTimeCanChangeLookOfYourHero
				, "[C6C2C2][b]" + Language.Items.Name[(int)ItemType.ChangeHeroSkinCitizen] + "[/b][-]") + "[-]";
		}

		protected override void AddEmptySkins()
		{
		}

		protected override void ScrollIcons(UIScrollView scroll)
		{
			// Target y is the scroll index times 112 plus 50, for example index 2 gives 274; x
			// stays -61 and the strength passed is 1000.
			SpringPanel.Begin(scroll.panel.gameObject, new Vector3(SCROLL_VIEW_CENTER_X, _skinItemsScroll * SKIN_TILE_WIDTH - SCROLL_VIEW_CENTER_Y), 1000);
		}
	}
}
