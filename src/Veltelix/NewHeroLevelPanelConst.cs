namespace Veltelix
{
	/// <summary>
	/// Texts of the hero level-up panel in this skin.
	/// </summary>
	public class NewHeroLevelPanelConst
	{
		/// <summary>
		/// Format of the new level line, with the level as {0}; the same text the panel shows on
		/// Init.
		/// </summary>
		public static string NewLevelText
		{
			get { return Language.GettingLevel_Dialog.LevelN; }
		}
	}
}
