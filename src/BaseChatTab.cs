/*
 * Base for chat tabs bound to one room type. AddChatControls creates the message list and the
 * input field and subscribes to ChatManager.MessagesAdded; RemoveChatControls undoes this, and
 * Clean calls it. CreateMessages fills the list from stored messages, and new ones arrive through
 * the handler. Every message passes the same room filter and a cap of 50 entries. The input's mark
 * button opens the bookmarks panel, and a chosen bookmark is appended to the input text as markup.
 */
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API;
using PointD = Point;

public abstract class BaseChatTab : DynamicControl
{
    /// <summary>
    /// Fixed at construction; used to filter messages, fetch stored history and resolve the input
    /// control.
    /// </summary>
    private readonly ChatRoomType _roomType;
    private ChatListBox _messagesContainer;
    protected ChatInputFieldControl _chatFieldControl;

    /// <summary>
    /// Transform of the message list; null while no list exists.
    /// </summary>
    public Transform ScrollContent;

    protected BaseChatTab(ChatRoomType roomType)
        : base("ChatPanel/ChatControl")
    {
        _roomType = roomType;
    }

    /// <summary>
    /// Write-only; has no effect while the input control does not exist.
    /// </summary>
    public bool InputFieldsEnabled
    {
        set
        {
            if (_chatFieldControl != null)
                _chatFieldControl.InputFieldsEnabled = value;
        }
    }


    public override void Clean()
    {
        // Runs before base.Clean, so subclass overrides remove their own children and all handlers
        // are detached first.
        RemoveChatControls();

        base.Clean();
    }

    protected virtual void AddChatControls()
    {
        CoreBase.Game.ChatManager.MessagesAdded += ChatManagerMessagesAddHandler;

        AddMessgeContainer();
        AddInputControl();

        Update();
    }

    protected virtual void RemoveChatControls()
    {
        CoreBase.Game.ChatManager.MessagesAdded -= ChatManagerMessagesAddHandler;
        // Also detached here in case the bookmarks panel is still open when the chat controls go
        // away.
        CoreBase.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;

        RemoveMessageContainer();
        RemoveInputControl();

        Update();
    }

    protected void AddMessgeContainer()
    {
        _messagesContainer = new ChatListBox();
        // With invisible items disabled, ItemVisibleChangedHandler toggles each message's active
        // state as it scrolls in or out of view.
        _messagesContainer.DisableInvisibleItems = true;
        _messagesContainer.ItemVisibleChanged += ItemVisibleChangedHandler;

        AddChild(_messagesContainer);
        ScrollContent = _messagesContainer.Instance.transform;
    }

    protected void AddInputControl()
    {
        _chatFieldControl = IoCSetup.Resolve<ChatInputFieldControl>(_roomType);
        _chatFieldControl.AddMarkClicked += MarkClickHandler;
        AddChild(_chatFieldControl);
    }

    protected void RemoveMessageContainer()
    {
        if (_messagesContainer == null)
            return;

        _messagesContainer.Clean();
        _messagesContainer = null;

        ScrollContent = null;
    }

    protected void RemoveInputControl()
    {
        if (_chatFieldControl == null)
            return;

        RemoveChild(_chatFieldControl);
        _chatFieldControl.AddMarkClicked -= MarkClickHandler;
        _chatFieldControl.Clean();
        _chatFieldControl = null;
    }

    protected bool IsBlockeUser(Data.ChatData message)
    {
        // Returns true when the sender's id is absent from the blacklist.
        return !CoreBase.Game.User.BlacklistUsers.ContainsKey(message.UserId);
    }

    protected virtual bool GetNameColor(Data.ChatData chatData, out Color color)
    {
        // The default gives no name color (false); overrides may supply one.
        color = Color.magenta;
        return false;
    }

    protected abstract BaseMessage CreateMessage(Data.ChatData message);

    protected void CreateMessages()
    {
        List<Data.ChatData> messages = CoreBase.Game.ChatManager.GetMessages(_roomType, 0);
        for (int i = 0; i < messages.Count; i++)
            AddMessage(messages[i]);
    }

    private void AddMessage(Data.ChatData message)
    {
        // If this is alliance chat fix for users who were kick
        if (_roomType == ChatRoomType.Alliance && CoreBase.Game.User.Alliance.Id == 0)
            return;

        if (message.RoomType != _roomType)
            return;

        // Cleans the oldest child until fewer than 50 remain, so after the add there are at most
        // 50; with 50 present, one is removed and the new one makes 50 again. The loop expects
        // Clean to detach the child from the container.
        while (_messagesContainer.ChildCount >= 50)
            _messagesContainer.GetChild(0).Clean();

        BaseMessage item = CreateMessage(message);
        _messagesContainer.AddChild(item);
    }

    private void MarkClickHandler()
    {
        PanelManager.OpenBookmarksPanel(true, true);
        CoreBase.Game.MailManager.BookmarkSelected += BookmarkSelectedHandler;
        // The selection handler stays attached until a BookmarksPanel closes or the chat controls
        // are removed.
        PanelManager.Instance.PanelClosed += BookmarkCloseHandler;
    }

    private void BookmarkCloseHandler(DynamicControl control)
    {
        // Other panels closing leave the subscriptions in place.
        if (control is BookmarksPanel)
        {
            CoreBase.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;
            PanelManager.Instance.PanelClosed -= BookmarkCloseHandler;
        }
    }

    private void ChatManagerMessagesAddHandler(Data.ChatData message)
    {
        AddMessage(message);
        _messagesContainer.Update();
    }

    private void BookmarkSelectedHandler(PointD bookmarkPosition)
    {
        string currentText = _chatFieldControl.CurrentText;
        // For a bookmark at X=10, Y=20, Z=1 this gives "[mp=10:20:1]" plus the UI coordinate text,
        // then "[/mp] " with a trailing space.
        string mark = string.Format("[mp={0}:{1}:{2}]{3}[/mp] ", bookmarkPosition.X, bookmarkPosition.Y, bookmarkPosition.Z, Helper.CoordToUIString(bookmarkPosition, true));
        int limit = _chatFieldControl.CharacterLimit;
        // A limit of 0 means no limit; otherwise a mark that would overflow is dropped whole. With
        // limit 100, current text 90 and a mark of 15, 105 > 100, so nothing is appended.
        if (limit != 0 && currentText.Length + mark.Length > limit)
            return;

        _chatFieldControl.CurrentText = currentText + mark;
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        // Controls that are not messages are ignored.
        BaseMessage msg = control as BaseMessage;
        if (msg == null)
            return;

        msg.SetActive(isVisible);
    }
}
