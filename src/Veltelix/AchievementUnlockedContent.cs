/*
 * Builds the achievement-unlocked title by placing the coloured, localised achievement name,
 * looked up through its id, into a coloured template.
 */
namespace Veltelix
{
	class AchievementUnlockedContent : global::AchievementUnlockedContent
	{
		public AchievementUnlockedContent(string achievement, int steps) : base(achievement, steps)
		{
		}

		protected override string FormatTitle()
		{
			if (!string.IsNullOrEmpty(_achievement))
			{
				return string.Format("[838181]" + Language.GooglePlay_Dialog.PlayerGotAchievment + "[-]", "[c6c2c2]" + Language.GooglePlay_Dialog.Achievements_Name[GoogleAchievementManager.GetAchievementId(_achievement)] + "[-]");
			}

			// Fallback used when no achievement key is set, so the lookup is skipped.
			return "[838181]@Achievement unlocked[-]\n[c6c2c2]Unknown achievement@[-]";
		}
	}
}
