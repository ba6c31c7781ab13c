namespace Veltelix
{
    /// <summary>Texts of the hero's new level notice in this skin.</summary>
    public static class NewHeroLevelPanelConst
    {
        /// <summary>A format of one argument, the new level.</summary>
        public static string NewLevelText
        {
            get { return Language.GettingLevel_Dialog.LevelN; }
        }
    }
}
