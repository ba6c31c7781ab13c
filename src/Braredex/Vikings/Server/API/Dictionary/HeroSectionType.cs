namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// The sections of the hero's palace, in the order of its tabs (PanelManager.OpenHeroPanel
    /// opens the tab of the same number).
    /// </summary>
    public enum HeroSectionType
    {
        Info,
        Hero,
        PalaceWarriorPlan
    }
}
