/*
 * Builds the main menu as a grid of MainMenuBlockItem tiles, four per row, from two parallel
 * arrays of localized labels and sprite names. Each tile gets its array index as its id. A click
 * sends that id back to OnClickEvent, which plays a click sound and casts it to MainMenuElements
 * to choose which panel to open. Subclasses supply the spacing at the start of each row and
 * between tiles.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class MainMenuBlock : DynamicControl
{
    /// <summary>
    /// Sprite names under the MainMenu resource folder. Entry i must match label i in
    /// CreateControls, since both are read with the same index.
    /// </summary>
    protected static readonly string[] SPRITES = new[]
    {
        "mainMenu_how_to_play",
        "mainMenu_pomosh",
        "mainMenu_news",
        "mainMenu_settings",
        "mainMenu_user_profile",
        "mainMenu_rating",
        "mainMenu_movement",
        "mainMenu_investigations",
        "mainMenu_kuznica",
        "mainMenu_hero",
        "mainMenu_chernii_spisok",
        "mainMenu_landmarks",
        "mainMenu_navigator", 
        "mainMenu_tasks", 
        "mainMenu_ob_igre", 
        "mainMenu_workshop", 
        "mainMenu_googlePlayServices",
        "mainMenu_accounts"
    };

    /// <summary>
    /// Returns the prefab's content child, or null before the instance exists.
    /// </summary>
    public override Transform ContentTransform
    {
        get { return Instance ? Instance.transform.Find("content") : null; }
    }

    public MainMenuBlock()
        : base("MainMenu/MainMenuContent")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var IDS = new[]
        {
            Language.Menu_Dialog.HowToPlay,
            Language.Menu_Dialog.Help,
            Language.Menu_Dialog.News,
            Language.Menu_Dialog.Settings,
            Language.Menu_Dialog.PlayerProfile,
            Language.Menu_Dialog.Rating,
            Language.Menu_Dialog.Marches,
            Language.Menu_Dialog.Research,
            Language.Menu_Dialog.Craft,
            Language.Menu_Dialog.Hero,
            Language.Menu_Dialog.Blacklist,
            Language.Menu_Dialog.Bookmarks,
            Language.Menu_Dialog.Navigation,
            Language.Menu_Dialog.Tasks,
            Language.Menu_Dialog.AboutGame,
            Language.Menu_Dialog.Workshop,
            Language.GooglePlay_Dialog.MenuNameIcon,
            Language.Menu_Dialog.Account
        };
        int count = IDS.Length;
        int index = 0;
        // With 18 labels, 18 / 4 = 4 full rows, and the loop adds a fifth row holding 18 % 4 = 2
        // tiles. If the count were a multiple of four, that last row would be added with no tiles.
        int rowsNumber = count/4;

        for (int i = 0; i < rowsNumber + 1; i++)
        {
            var rowLayout = AddChild(new HorizontalLayout(HorizontalAnchor.Left, "LayoutControl"));

            AddHorizontalSpacing(rowLayout);

            int itemsInCurrentRow = i != rowsNumber ? 4 : count%4;
            for (int j = 0; j < itemsInCurrentRow; j++)
            {
                var mainMenuBlockItem = new MainMenuBlockItem(index, IDS[index], SPRITES[index]);
                rowLayout.AddChild(mainMenuBlockItem);
                // The tile index doubles as the id passed to OnClickEvent, so the order of the
                // arrays decides which MainMenuElements value each tile maps to.
                mainMenuBlockItem.OnClickEvent += OnClickEvent;

                // Spacing goes only between tiles, not after the last one in a row.
                if (j < itemsInCurrentRow - 1)
                {
                    AddItemSpacing(rowLayout);
                }

                index++;
            }
        }
    }
    
    protected abstract void AddHorizontalSpacing(DynamicControl control);
    protected abstract void AddItemSpacing(DynamicControl control);

    /// <summary>
    /// Called by tiles with their array index. The cast relies on the enum values lining up with
    /// that index.
    /// </summary>
    protected void OnClickEvent(int id)
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        switch ((MainMenuElements)id)
        {
            case MainMenuElements.NEWS:
                PanelManager.OpenNews();
                break;
            case MainMenuElements.SETTINGS:
                PanelManager.ShowSettings();
                break;
            case MainMenuElements.BOOKMARKS:
                PanelManager.OpenBookmarksPanel(false, false);
                break;
            case MainMenuElements.BLACKLIST:
                PanelManager.OpenBlackList();
                break;
            case MainMenuElements.ABOUT_GAME:
                PanelManager.OpenAboutGame();
                break;
            case MainMenuElements.HOW_TO_PLAY:
                PanelManager.OpenHowToPlayDialog();
                break;
            case MainMenuElements.PROFILE:
                PanelManager.OpenPlayerProfile();
                break;
            case MainMenuElements.MARCH:
                PanelManager.OpenMarchPanel();
                break;
            case MainMenuElements.RESEARCH:
                PanelManager.OpenResearches(CoreBase.Game.User.CurrentCityId);
                break;
            case MainMenuElements.CRAFT:
                PanelManager.OpenCraft();
                break;
            case MainMenuElements.NAVIGATION:
                PanelManager.OpenNavigation();
                break;
            case MainMenuElements.TASKS:
                PanelManager.OpenTasksPanel();
                break;
            case MainMenuElements.HERO:
                PanelManager.OpenHeroPanel(1);
                break;
            case MainMenuElements.HELP:
                PanelManager.OpenHelpDialog();
                break;
            case MainMenuElements.RATINGS:
                PanelManager.ShowRatings(0);
                break;
            case MainMenuElements.WORKSHOP:
                PanelManager.OpenJewelry();
                break;
            case MainMenuElements.GOOGLE_SIGN_IN:
                PanelManager.OpenGoogleSignIn();
                break;
            case MainMenuElements.SOCIALS:
                PanelManager.OpenSocialPanel();
                break;
            case MainMenuElements.PROMOCODES:
                PanelManager.OpenPromocodePanel();
                break;
            // Ids without a case open nothing and are only logged.
            default:
                Debug.Log(id);
                break;
        }
    }

    /// <summary>
    /// Closes every panel before making the Master view visible again.
    /// </summary>
    public void Master()
    {
        PanelManager.CloseAll();
        Ngui.gui.Master.Visible = true;
    }
}
