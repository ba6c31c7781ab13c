/*
 * Tunes the hero characteristics list spacing. It adds a 5-unit top gap and taller category
 * backgrounds. It puts 10-unit gaps after categories and 2-unit gaps for big scrolls, with no
 * small or bottom spacing.
 */
namespace Veltelix
{
	public class HeroCharacteristicsContent : global::HeroCharacteristicsContent
	{
		protected override void AddTopSpacing()
		{
			AddChild<SpacingControl>(new SpacingControl(0, 5));
		}

		protected override void CategoryItemResize(HeroCharacteristicsCategoryItem categoryItem)
		{
			// Each category background grows by 40, and CategoryBottomSpacing adds 5 more, so 45
			// when both run.
			categoryItem.BackgroundHeight += 40;
		}

		protected override void CategoryBottomSpacing(Scroll scroll, HeroCharacteristicsCategoryItem categoryItem)
		{
			categoryItem.BackgroundHeight += 5;
			scroll.AddChild<SpacingControl>(new SpacingControl(0, 10));
		}

		protected override void AddBigScrollSpacing(Scroll scroll)
		{
			scroll.AddChild<SpacingControl>(new SpacingControl(0, 2));
		}

		protected override void AddSmallScrollSpacing(Scroll scroll)
		{
		}

		protected override void AddBottomSpacing()
		{
		}
	}
}
