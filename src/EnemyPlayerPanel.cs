/// <summary>
/// Panel that shows a different user profile (their hero, general statistics and their posts on forum)
/// </summary>
public class EnemyPlayerPanel : CaptionPanel
{
    /// <summary>
    /// Which tab opens first, read from the panel data under "activeTab"; CreateControls maps the
    /// values to tab indexes 0, 1 and 2.
    /// </summary>
    public enum EnemyPlayerPanelTab
    {
        Info,
        Hero,
        Mail
    }

    #region Constructor

    public EnemyPlayerPanel() {}

    #endregion

    protected override void CreateControls()
    {
        DontCleanPanel = true;

        Data.UserStatistic userStatistic = GetData<Data.UserStatistic>("user");

        // Without statistics nothing can be shown, so the panel goes back before
        // base.CreateControls runs and no tabs are built.
        if (userStatistic == null)
        {
            PanelManager.Back();
            return;
        }
        var userData = userStatistic.User;

        base.CreateControls();

        // The caption is left unchanged when the statistics have no user.
        if (userData != null)
        {
            Caption = global::DataHelper.GetUserName(userData);
        }

        // Tabs are added in a fixed order, so the info tab is always index 0 and a hero tab always
        // index 1, as SetTab expects below.
        _tabs = AddTabControl();

        _tabs.AddTab(IoCSetup.Resolve<EnemyPlayerStatsControl>(), TabButtonIcons.Player, null).Text = Language.Information_AboutOtherPlayers_Dialog.Tab_Player;

        // Viewing oneself gives only two tabs, info and own hero, with no mail tab. A player whose
        // user is unknown gets no mail tab either: there is nobody to write to.
        if (userData == null || userData.Id != CoreBase.Game.User.Id)
        {
			_tabs.AddTab(IoCSetup.Resolve<EnemyHeroTabControl>(userStatistic), TabButtonIcons.Hero, null).Text = Language.Information_AboutOtherPlayers_Dialog.Tab_Hero;
            if (userData != null)
                _tabs.AddTab(IoCSetup.Resolve<EnemyPlayerMailControl>(userStatistic), TabButtonIcons.Mail, null).Text = Language.Information_AboutOtherPlayers_Dialog.Tab_Mail;
        }
        else
        {
            _tabs.AddTab(IoCSetup.Resolve<HeroContent>(), TabButtonIcons.Hero, null).Text = Language.Information_AboutOtherPlayers_Dialog.Tab_Hero;
        }

        EnemyPlayerPanelTab activeTab = GetData<EnemyPlayerPanelTab>("activeTab");

        switch (activeTab)
        {
            case EnemyPlayerPanelTab.Info:
                SetTab(0);
                break;
            case EnemyPlayerPanelTab.Hero:
                SetTab(1);
                break;
            case EnemyPlayerPanelTab.Mail:
                // Index 2 exists only when the mail tab was added, which needs a known user other
                // than the current one; otherwise the info tab opens instead.
                if (userData != null && userData.Id != CoreBase.Game.User.Id)
                {
                    SetTab(2);
                }
                else
                {
                    SetTab(0);
                }
                break;
            // Any other value leaves the tab control's selection unchanged.
            default:
                break;
        }
    }

    protected virtual TabControl AddTabControl()
    {
        return AddChild(new TabControl(null));
    }

    /// <summary>
    /// Needs CreateControls to have assigned _tabs; on a panel that went back for missing
    /// statistics, _tabs is still null.
    /// </summary>
    public void SetTab(int index)
    {
        _tabs.SetSelectedIndex(index, false);
    }

    private TabControl _tabs;
}
