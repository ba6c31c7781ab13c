/*
 * Removes the top and bottom spacing around the skill details content.
 */
namespace Veltelix
{
	public class HeroSkillDetailsContent : global::HeroSkillDetailsContent
	{
		protected override void AddTopSpacing()
		{
		}

		protected override void AddBottomSpacing()
		{
		}
	}
}
