/*
 * Builds the ratings panel as a captioned tab control with three tabs, for players, clans and the
 * player's own ratings, each resolved through IoCSetup. It also defines the page size for rating
 * requests.
 */
using Gui.Rating;

/// <summary>
/// Панель Рейтингов
/// </summary>
public class RatingsPanel : CaptionPanel
{
    /// <summary>
    /// Page size passed to each paged rating request, for example by AlliancesRatingContent on
    /// every load.
    /// </summary>
    public const int REQUEST_COUNT = 20;

    public RatingsPanel()
    {
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        DontCleanPanel = true;

        Caption = Language.Ranking_Dialog.Win_Name;

        var tab = new TabControl("TabButton", "TabControl");
        AddChild(tab);

        // Топ игроков
        var button = tab.AddTab(IoCSetup.Resolve<UsersRatingContent>(), TabButtonIcons.Rating);
        button.Text = Language.Ranking_Dialog.Tab_Jarls;
        
        // Лучшие кланы
        button = tab.AddTab(IoCSetup.Resolve<AlliancesRatingContent>(), TabButtonIcons.ClanRating);
        button.Text = Language.Ranking_Dialog.Tab_Clans;

        // Данные персонажа
        button = tab.AddTab(IoCSetup.Resolve<MyRatingContent>(), TabButtonIcons.Player);
        button.Text = Language.Ranking_Dialog.Tab_Mine;
    }
}
