using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Braredex.Vikings.Server.API;

/// <summary>
/// Tabbed chat window. The selected tab is stored in PlayerPrefs "activeChat" as room value = tab
/// index + 1.
/// </summary>
public class ChatPanel : CaptionPanel
{
    private ScrollableTabControl tabs;

    private CommonChatTab       _commonTab;
    private AllianceChatTab     _allianceTab;
    private CompetitionChatTab  _competitionTab;
    private EnemyKingdomChatTab _enemyKingdomTab;

    protected override void CreateControls()
    {
        base.CreateControls();
        // DontCleanPanel is set before the tabs are built.
        DontCleanPanel = true;
        Caption = Language.Chat_Dialog.Win_Name;

        tabs = AddChild<ScrollableTabControl>(IoCSetup.Resolve<ScrollableTabControl>());
        _commonTab = IoCSetup.Resolve<CommonChatTab>();

        TabButton tab = tabs.AddTab(_commonTab, TabButtonIcons.Chat);
        tab.Text = Language.Chat_Dialog.Tab_All;

        // With a phantom city the first tab is renamed to "my kingdom" and the enemy tab is
        // inserted second, so the tab order differs from the enum order.
        if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
        {
            tab.Text = Language.Chat_Dialog.Tab_MyKingdom;
            _enemyKingdomTab = new EnemyKingdomChatTab();

            tab = tabs.AddTab(_enemyKingdomTab, TabButtonIcons.EnemyKingdomChat);
            tab.Text = Language.Chat_Dialog.Tab_EnemyKingdom;
        }

        _allianceTab = IoCSetup.Resolve<AllianceChatTab>();

        tab = tabs.AddAllianceTab(_allianceTab, TabButtonIcons.ChatAlliance);
        tab.Text = Language.Chat_Dialog.Tab_Alliance;

        // Same conditions as the mini panel, plus a non-zero battle id.
        if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember &&
            CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId != 0 &&
            CoreBase.Game.User.Alliance != null &&
            CoreBase.Game.User.Alliance.Leader.Id == CoreBase.Game.User.Id)
        {
            _competitionTab = IoCSetup.Resolve<CompetitionChatTab>();

            tab = tabs.AddTab(_competitionTab, TabButtonIcons.CompetitionChat);
            tab.Text = Language.Chat_Dialog.Tab_Chief;
        }

        // With no stored value this gives 0 and selects index -1, unlike the mini panel, which
        // falls back to the common room.
        int activeChat = PlayerPrefs.GetInt("activeChat");
        // The stored selection is applied before the Changed handler is attached, so it does not
        // write back to PlayerPrefs.
        int activeIndex = activeChat - 1;
        if (_enemyKingdomTab != null && activeIndex >= 1)
            activeIndex = activeChat == (int) ChatRoomType.EnemyCity ? 1 : activeIndex + 1;
        tabs.SetSelectedIndex(activeIndex, false);

        tabs.Changed += () =>
            {
                UIChatInput.Current = null;
                int room = tabs.SelectedIndex + 1;
                if (_enemyKingdomTab != null && tabs.SelectedIndex >= 1)
                    room = tabs.SelectedIndex == 1 ? (int) ChatRoomType.EnemyCity : tabs.SelectedIndex;
                CoreBase.Game.ChatManager.SelectedChat = (ChatRoomType) room;
                PlayerPrefs.SetInt("activeChat", (int) CoreBase.Game.ChatManager.SelectedChat);
            };
    }
}
