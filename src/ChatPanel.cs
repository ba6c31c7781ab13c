/*
 * Full chat window with one tab per room, built once in CreateControls; the enemy kingdom and
 * chief competition tabs appear only when their conditions hold. The selected tab is restored from
 * and saved to the "activeChat" preference through RoomOfTab and TabOfRoom, which ChatMiniPanel
 * also uses for its list.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Braredex.Vikings.Server.API;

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
        DontCleanPanel = true;
        Caption = Language.Chat_Dialog.Win_Name;

        tabs = AddChild<ScrollableTabControl>(IoCSetup.Resolve<ScrollableTabControl>());
        _commonTab = IoCSetup.Resolve<CommonChatTab>();

        TabButton tab = tabs.AddTab(_commonTab, TabButtonIcons.Chat);
        tab.Text = Language.Chat_Dialog.Tab_All;

        // With a city phantom, the first tab is renamed to the user's own kingdom and the enemy
        // tab is inserted second, before alliance.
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

        // The chief tab needs kingdom competition membership, a nonzero kingdom battle id and the
        // user leading an alliance.
        if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember &&
            CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId != 0 &&
            CoreBase.Game.User.Alliance != null &&
            CoreBase.Game.User.Alliance.Leader.Id == CoreBase.Game.User.Id)
        {
            _competitionTab = IoCSetup.Resolve<CompetitionChatTab>();

            tab = tabs.AddTab(_competitionTab, TabButtonIcons.CompetitionChat);
            tab.Text = Language.Chat_Dialog.Tab_Chief;
        }

        int activeChat = PlayerPrefs.GetInt("activeChat");
        tabs.SetSelectedIndex(TabOfRoom((ChatRoomType) activeChat, _enemyKingdomTab != null), false);

        // Each tab change clears UIChatInput.Current and stores the new room, so the mini panel
        // and the next opening agree.
        tabs.Changed += () =>
            {
                UIChatInput.Current = null;
                CoreBase.Game.ChatManager.SelectedChat = RoomOfTab(tabs.SelectedIndex, _enemyKingdomTab != null);
                PlayerPrefs.SetInt("activeChat", (int) CoreBase.Game.ChatManager.SelectedChat);
            };
    }

    /// <summary>
    /// The room of a tab, here or in the mini panel's list: index 0 is room 1. While the enemy
    /// kingdom's entry sits at index 1, it is EnemyCity and the entries after it are shifted by one.
    /// </summary>
    public static ChatRoomType RoomOfTab(int index, bool withEnemyTab)
    {
        // With the enemy tab, index 2 gives room 2 and index 3 gives room 3; without it, index 2
        // gives room 3.
        if (withEnemyTab && index >= 1)
            return index == 1 ? ChatRoomType.EnemyCity : (ChatRoomType) index;
        return (ChatRoomType) (index + 1);
    }

    /// <summary>The reverse of RoomOfTab: room value 1 selects index 0.</summary>
    public static int TabOfRoom(ChatRoomType room, bool withEnemyTab)
    {
        // For example, room 3 gives index 2 without the enemy tab and index 3 with it; EnemyCity
        // gives index 1 only when the enemy tab is present.
        int index = (int) room - 1;
        if (withEnemyTab && index >= 1)
            return room == ChatRoomType.EnemyCity ? 1 : index + 1;
        return index;
    }
}
