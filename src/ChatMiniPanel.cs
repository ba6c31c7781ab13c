/*
 * Mini chat strip that shows the last two messages of each chat room in a swipeable list and opens
 * the full ChatPanel. Init waits until CoreBase.Game exists. On the first GameStarted,
 * GameStartedHandler clones one item per room from the ChatMiniItem prefab and subscribes to chat,
 * competition, alliance and city events. Alliance and competition events all lead into
 * UpdateCompetition, which adds or removes the chief competition item. City phantom changes add or
 * remove the enemy kingdom item at index 1. The list selection follows ChatManager.SelectedChat
 * and is stored under the "activeChat" preference, which ChatPanel also reads.
 */
using System;
using System.Collections;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Object = UnityEngine.Object;

public class ChatMiniPanel : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned for every room item; its children named Label1, Label2 and Icon are looked up
    /// by those names.
    /// </summary>
    public GameObject ChatMiniItem;

    /// <summary>
    /// These label and widget fields are overwritten with parts of the cloned items; the
    /// competition and enemy widgets stay null until their items exist and are set back to null
    /// when those items are removed.
    /// </summary>
    public UILabelEx                  CommonMessage1Label;
    public UILabelEx                  CommonMessage2Label;
    public UILabelEx                  AllianceMessage1Label;
    public UILabelEx                  AllianceMessage2Label;
    public UILabelEx                  CompetitionMessage1Label;
    public UILabelEx                  CompetitionMessage2Label;

    public UILabelEx                  EnemyKingdomMessage1Label;
    public UILabelEx                  EnemyKingdomMessage2Label;

    public UIWidget                   CommonChatWidget;
    public UIWidget                   AllianceChatWidget;
    public UIWidget                   CompetitionChatWidget;
    public UIWidget                   EnemyKingdomChatWidget;

    public MiniChatListBox            MiniChatListBox;

    /// <summary>
    /// Set when the chat button is pressed while the list is still moving; the next ItemSelected
    /// then opens ChatPanel and clears it.
    /// </summary>
    private bool                      _waitForListBox;
    /// <summary>
    /// Makes later GameStarted events skip item creation and event subscription, so items and
    /// handlers are not duplicated.
    /// </summary>
    private bool                      _initialized;

    /// <summary>
    /// Sprite names for the four item icons; they are virtual so a subclass can swap them.
    /// </summary>
    protected virtual string CommonChatIcon
    {
        get { return TabButtonIcons.Chat; }
    }

    protected virtual string AllianceChatIcon
    {
        get { return TabButtonIcons.ChatAlliance; }
    }

    protected virtual string CompetitionChatIcon
    {
        get { return TabButtonIcons.CompetitionChat; }
    }

    protected virtual string EnemyChatIcon
    {
        get { return TabButtonIcons.EnemyKingdomChat; }
    }

    private void Awake()
    {
        PanelManager.Instance.StartCoroutine(Init());
    }

    /// <summary>
    /// Polls once per frame until CoreBase.Game exists, because GameStarted can only be subscribed
    /// to after that.
    /// </summary>
    private IEnumerator Init()
    {
        while (CoreBase.Game == null)
        {
            yield return null;
        }

        CoreBase.LogVerbose("ChatMiniPanel.Init: game created");
        CoreBase.Game.GameStarted += GameStartedHandler;
    }

    /// <summary>
    /// Event adapters: each ignores its argument and re-runs UpdateCompetition, because alliance
    /// membership and leadership both decide whether the competition item is shown.
    /// </summary>
    private void UpdateCompetition(CompetitionData v)
    {
        UpdateCompetition();
    }

    private void AllianceRemoveUserHandler()
    {
        UpdateCompetition();
    }

    private void AllianceInfoGetted(AllianceData v)
    {
        UpdateCompetition();
    }

    private void AllianceOnAllianceRemoved()
    {
        UpdateCompetition();
    }

    private void AllianceOnAllianceAdded(AllianceData v)
    {
        UpdateCompetition();
    }

    private void AllianceMemberChangedHandler(AllianceMemberEventData v)
    {
        UpdateCompetition();
    }

    private void GameStartedHandler()
    {
        CoreBase.LogVerbose("ChatMiniPanel.GameStartedHandler");

        // On the first run only, clone the common and alliance items and hook every event; later
        // runs just refresh the messages.
        if (!_initialized)
        {
            GameObject common = (GameObject)Object.Instantiate(ChatMiniItem);

            CommonChatWidget = common.GetComponent<UIWidget>();
            CommonMessage1Label = common.transform.Find("Label1").GetComponent<UILabelEx>();
            CommonMessage2Label = common.transform.Find("Label2").GetComponent<UILabelEx>();
            UISprite commonIcon = common.transform.Find("Icon").GetComponent<UISprite>();
            commonIcon.spriteName = CommonChatIcon;

            GameObject alliance = (GameObject)Object.Instantiate(ChatMiniItem);
            AllianceChatWidget = alliance.GetComponent<UIWidget>();
            AllianceMessage1Label = alliance.transform.Find("Label1").GetComponent<UILabelEx>();
            AllianceMessage2Label = alliance.transform.Find("Label2").GetComponent<UILabelEx>();
            UISprite allianceIcon = alliance.transform.Find("Icon").GetComponent<UISprite>();
            allianceIcon.spriteName = AllianceChatIcon;

            CoreBase.Game.ChatManager.MessagesAdded += ChatManager_MessagesAdded;
            CoreBase.Game.ChatManager.ChatSelected += ChatManagerOnChatSelected;
            CoreBase.Game.ChatManager.UpdateAllianceMessages += ChatManagerOnUpdateAllianceMessages;

            CoreBase.Game.CompetitionsManager.Opened += UpdateCompetition;
            CoreBase.Game.CompetitionsManager.Added += UpdateCompetition;
            CoreBase.Game.CompetitionsManager.UpdateStatus += UpdateCompetition;
            CoreBase.Game.CompetitionsManager.Deleted += CompetitionRemoved;

            CoreBase.Game.AllianceManager.AllianceMemberChanged += AllianceMemberChangedHandler;

            CoreBase.Server.Alliance.AllianceAdded += AllianceOnAllianceAdded;
            CoreBase.Server.Alliance.AllianceRemoved += AllianceOnAllianceRemoved;
            CoreBase.Server.Alliance.AllianceInfo += AllianceInfoGetted;
            CoreBase.Server.Alliance.AllianceRemoveUser += AllianceRemoveUserHandler;
            CoreBase.Server.City.CityPhantomChanged += PhantomChangedHandler;

            // Read before any item exists; the default is the Common room's value.
            int activeChat = PlayerPrefs.GetInt("activeChat", (int) ChatRoomType.Common);

            // Common is added first and alliance second, so they sit at indexes 0 and 1 before the
            // optional items are placed.
            MiniChatListBox.AddItem(CommonChatWidget);
            MiniChatListBox.AddItem(AllianceChatWidget);

            // UpdateCompetition may add the competition item, and PhantomChangedHandler may insert
            // the enemy item at index 1, which pushes alliance to index 2; the null argument is
            // not read.
            UpdateCompetition();
            PhantomChangedHandler(null);
            // The stored room is applied only after all items exist and before the ItemSelected
            // handler below is attached, so this first choice neither rewrites the preference nor
            // opens ChatPanel through that handler.
            CoreBase.Game.ChatManager.SelectedChat = (ChatRoomType) activeChat;

            // The enemy widget converts to true only while the enemy item exists, so for example
            // index 2 gives room 2 with the enemy item and room 3 without it.
            MiniChatListBox.ItemSelected += (index) =>
                {
                    UIChatInput.Current = null;
                    // Item index 0 means room value 1. While the enemy item sits at index 1, the
                    // items after it are shifted by one.
                    CoreBase.Game.ChatManager.SelectedChat = ChatPanel.RoomOfTab(index, EnemyKingdomChatWidget);
                    PlayerPrefs.SetInt("activeChat", (int) CoreBase.Game.ChatManager.SelectedChat);

                    // A chat button press that came while the list was moving is completed here,
                    // once the list has settled on an item.
                    if (_waitForListBox)
                    {
                        PanelManager.Instance.OpenPanel(typeof(ChatPanel));
                        _waitForListBox = false;
                    }
                };
        }

        // Runs on every GameStarted, not just the first, so the labels show the current message
        // lists.
        UpdateChatMessages();
        _initialized = true;
    }

    private void UpdateCompetition(System.Collections.Generic.List<int> v)
    {
        UpdateCompetition();
    }

    /// <summary>
    /// The removed id is ignored; the competition item goes only once the kingdom battle
    /// competition id reads 0.
    /// </summary>
    private void CompetitionRemoved(int v)
    {
        if (CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId == 0)
        {
            if (CompetitionChatWidget)
            {
                MiniChatListBox.RemoveItem(CompetitionChatWidget);
                Destroy(CompetitionChatWidget.gameObject);
                CompetitionChatWidget = null;
            }
        }
    }

    /// <summary>
    /// Unity's bool check on the widget is false for null or destroyed objects; the field is nulled
    /// so PhantomChangedHandler can rebuild the item later.
    /// </summary>
    private void RemoveEnemyChat()
    {
        if (EnemyKingdomChatWidget)
        {
            MiniChatListBox.RemoveItem(EnemyKingdomChatWidget);
            Destroy(EnemyKingdomChatWidget.gameObject);
            EnemyKingdomChatWidget = null;
        }
    }

    /// <summary>
    /// Creates the enemy item when the current city has a phantom and no enemy item exists yet,
    /// inserting it at index 1 between common and alliance; otherwise removes it. The event data is
    /// not read.
    /// </summary>
    private void PhantomChangedHandler(CityPhantomData v)
    {
        if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
        {
            if (EnemyKingdomChatWidget == null)
            {
                GameObject enemyKingdom = (GameObject) Instantiate(ChatMiniItem);
                EnemyKingdomChatWidget = enemyKingdom.GetComponent<UIWidget>();
                EnemyKingdomMessage1Label = enemyKingdom.transform.Find("Label1").GetComponent<UILabelEx>();
                EnemyKingdomMessage2Label = enemyKingdom.transform.Find("Label2").GetComponent<UILabelEx>();

                int index = 1;
                MiniChatListBox.AddItem(EnemyKingdomChatWidget, index);

                UISprite competitionIcon = enemyKingdom.transform.Find("Icon").GetComponent<UISprite>();
                competitionIcon.spriteName = EnemyChatIcon;
            }
        }
        else
        {
            RemoveEnemyChat();
        }
    }

    /// <summary>
    /// Does nothing when the user has no entry for the kingdom battle competition id. An ended
    /// competition removes the enemy item. The competition item is kept only while the user leads
    /// an alliance and is a kingdom competition member; otherwise it is removed and destroyed.
    /// </summary>
    private void UpdateCompetition()
    {
        CompetitionData data;
        CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, out data);
        if (data == null)
        {
            return;
        }

        if (data.CompetitionStatus == CompetitionStatus.Ended)
        {
            RemoveEnemyChat();
        }

        if (CoreBase.Game.User.Alliance != null &&
            CoreBase.Game.User.Alliance.Leader.Id == CoreBase.Game.User.Id &&
            CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember)
        {
            if (CompetitionChatWidget == null)
            {
                GameObject competition = (GameObject)Instantiate(ChatMiniItem);
                CompetitionChatWidget = competition.GetComponent<UIWidget>();
                CompetitionMessage1Label = competition.transform.Find("Label1").GetComponent<UILabelEx>();
                CompetitionMessage2Label = competition.transform.Find("Label2").GetComponent<UILabelEx>();

                MiniChatListBox.AddItem(CompetitionChatWidget, -1);

                UISprite competitionIcon = competition.transform.Find("Icon").GetComponent<UISprite>();
                competitionIcon.spriteName = CompetitionChatIcon;
            }
        }
        else
        {
            if (CompetitionChatWidget)
            {
                MiniChatListBox.RemoveItem(CompetitionChatWidget);
                Destroy(CompetitionChatWidget.gameObject);
                CompetitionChatWidget = null;
            }
        }

    }


    /// <summary>
    /// Mirrors a room chosen elsewhere into the list, using the enemy item's presence to pick the
    /// index; room 1 always selects index 0.
    /// </summary>
    private void ChatManagerOnChatSelected(ChatRoomType chatType)
    {
        MiniChatListBox.SelectItem(ChatPanel.TabOfRoom(chatType, EnemyKingdomChatWidget));
    }

    private void ChatManagerOnUpdateAllianceMessages()
    {
        UpdateChatMessages();
    }

    /// <summary>
    /// Defers the refresh by 0.3 seconds under the name that UpdateChatMessages stops on entry.
    /// </summary>
    private void ChatManager_MessagesAdded(ChatData v)
    {
        CoreBase.LogVerbose("ChatMiniPanel.ChatManager_MessagesAdded");
        Helper.Wait(0.3f, UpdateChatMessages, "ChatMiniPanel.UpdateChatMessages");
    }

    public void UpdateChatMessages()
    {
        Helper.StopWait("ChatMiniPanel.UpdateChatMessages");
        CoreBase.LogVerbose("ChatMiniPanel.UpdateChatMessages: user={0}, chat room={1}", CoreBase.Game.User, CoreBase.Game.ChatManager.SelectedChat);

        if (CoreBase.Game.User == null)
        {
            return;
        }

        // For each room the second-last message goes to Label1 and the last one to Label2; with 5
        // messages that is indices 3 and 4. One message fills Label1 and sets Label2 to a space,
        // and no messages set both labels to a space.
        var commonMessages = CoreBase.Game.ChatManager.GetMessages(ChatRoomType.Common);
        var allianceMessages = CoreBase.Game.ChatManager.GetMessages(ChatRoomType.Alliance);
        var competitionMessages = CoreBase.Game.ChatManager.GetMessages(ChatRoomType.Competition);
        var enemyCityMessages = CoreBase.Game.ChatManager.GetMessages(ChatRoomType.EnemyCity);

        if (commonMessages.Count > 1)
        {
            ShowMessage(commonMessages[commonMessages.Count - 2], CommonMessage1Label);
            ShowMessage(commonMessages[commonMessages.Count - 1], CommonMessage2Label);
        }
        else if (commonMessages.Count > 0)
        {
            ShowMessage(commonMessages[commonMessages.Count - 1], CommonMessage1Label);
            CommonMessage2Label.text = " ";
        }
        else
        {
            CommonMessage1Label.text = " ";
            CommonMessage2Label.text = " ";
        }

        if (allianceMessages.Count > 1)
        {
            ShowMessage(allianceMessages[allianceMessages.Count - 2], AllianceMessage1Label);
            ShowMessage(allianceMessages[allianceMessages.Count - 1], AllianceMessage2Label);
        }
        else if (allianceMessages.Count > 0)
        {
            ShowMessage(allianceMessages[allianceMessages.Count - 1], AllianceMessage1Label);
            AllianceMessage2Label.text = " ";
        }
        else
        {
            AllianceMessage1Label.text = " ";
            AllianceMessage2Label.text = " ";
        }

        // Competition and enemy labels exist only while their items do; destroying an item
        // destroys its child labels, which then test false here.
        if (CompetitionMessage1Label && CompetitionMessage2Label)
        {
            if (competitionMessages.Count > 1)
            {
                ShowMessage(competitionMessages[competitionMessages.Count - 2], CompetitionMessage1Label);
                ShowMessage(competitionMessages[competitionMessages.Count - 1], CompetitionMessage2Label);
            }
            else if (competitionMessages.Count > 0)
            {
                ShowMessage(competitionMessages[competitionMessages.Count - 1], CompetitionMessage1Label);
                CompetitionMessage2Label.text = " ";
            }
            else
            {
                CompetitionMessage1Label.text = " ";
                CompetitionMessage2Label.text = " ";
            }
        }

        if (EnemyKingdomMessage1Label && EnemyKingdomMessage2Label)
        {
            if (enemyCityMessages.Count > 1)
            {
                ShowMessage(enemyCityMessages[enemyCityMessages.Count - 2], EnemyKingdomMessage1Label);
                ShowMessage(enemyCityMessages[enemyCityMessages.Count - 1], EnemyKingdomMessage2Label);
            }
            else if (enemyCityMessages.Count > 0)
            {
                ShowMessage(enemyCityMessages[enemyCityMessages.Count - 1], EnemyKingdomMessage1Label);
                EnemyKingdomMessage2Label.text = " ";
            }
            else
            {
                EnemyKingdomMessage1Label.text = " ";
                EnemyKingdomMessage2Label.text = " ";
            }
        }

        CoreBase.LogVerbose("ChatMiniPanel.UpdateChatMessages: messages count={0}", commonMessages.Count);
    }

    /// <summary>
    /// Formats one line as the time in HH:mm, the first and last name, and the message after
    /// Helper.ParseChatPositions, each wrapped in NGUI colour tags that [-] closes.
    /// </summary>
    protected virtual void ShowMessage(ChatData data, UILabelEx label)
    {
        string message = Helper.ParseChatPositions(data.Message);
        message = string.Format("[92907B]{0:HH:mm}[-] [B4CE6C]{1}[-][92907B]: {2}[-]",
            data.Time,
            data.FirstName + " " + data.LastName,
            message);

        label.text = message;
    }

    /// <summary>
    /// Ignored while the top panel is fullscreen. If the list is idle, ChatPanel opens at once;
    /// otherwise the request waits in _waitForListBox for the list's next ItemSelected.
    /// </summary>
    public void OpenChatClicked()
    {
        if (Ngui.gui.UpPanel.IsFullscreen)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("tap_knobe_a", string.Empty);
        if (MiniChatListBox.IsIdle)
        {
            PanelManager.Instance.OpenPanel(typeof(ChatPanel));
        }
        else
        {
            _waitForListBox = true;
        }
    }
}
