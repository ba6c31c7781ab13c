/// <summary>
/// The items of the main menu, in the order MainMenuBlock lays them out: an item's position is
/// its value.
/// </summary>
public enum MainMenuElements
{
    HOW_TO_PLAY,
    HELP,
    NEWS,
    SETTINGS,
    PROFILE,
    RATINGS,
    MARCH,
    RESEARCH,
    CRAFT,
    HERO,
    BLACKLIST,
    BOOKMARKS,
    NAVIGATION,
    TASKS,
    ABOUT_GAME,
    WORKSHOP,
    GOOGLE_SIGN_IN,
    SOCIALS,
    PROMOCODES
}
