/*
 * Formats a skill's level line by placing the current and maximum levels into the template, each
 * followed by colour tags.
 */
namespace Veltelix
{
	public class HeroSkillDescriptionBlock : global::HeroSkillDescriptionBlock
	{
		public HeroSkillDescriptionBlock(string prefab = null)
			: base(prefab)
		{
		}

		protected override string GetAdditionalInfoString(int currentLevel, int maxLevel)
		{
			return string.Format("[6b3005]" + Language.PalaceWarrior_AnySkill_Screen.Level3Of10, currentLevel + "[-][746355]", maxLevel + "[-]");
		}
	}
}
