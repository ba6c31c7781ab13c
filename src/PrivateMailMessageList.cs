/*
 * Loads and shows the messages of one private dialog, paging older ones from the server on demand.
 * _currentStartIndex counts the older messages not yet loaded; RequestMore asks for the page just
 * below it, moves it down and shows a waiting load-more control. DialogLoadHandler, subscribed for
 * one reply at a time, inserts each returned message before the block inserted last.
 * DialogUpdateHandler appends new messages for this dialog as they arrive and marks the dialog
 * read.
 */
using Data;
using UnityEngine;

public class PrivateMailMessageList : DynamicControl
{
    private int _currentStartIndex;
    private DynamicControl _lastMessage;

    protected MailLoadMore _loadMore;

    protected ListBox _listBox;
    private UserData _userData;
    private string _dialogKey = string.Empty;

    public PrivateMailMessageList()
        : base(null)
    {
    }

    DialogMailData Mail
    {
        get
        {
           // With no data or no "mail" entry, this is null and the list works by user id instead
           // of by dialog key.
           return Data != null ? Data.Get<DialogMailData>("mail") : null;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;
        Data.UserStatistic userStatistic = GetData<Data.UserStatistic>("user");
        // A "user" statistics entry takes precedence over the user stored on the mail.
        _userData = userStatistic != null ? userStatistic.User : Mail.User;
        MailBackgroundControl bg = AddChild<MailBackgroundControl>();
        _listBox = bg.AddChild<ListBox>();
        _listBox.ListDirection = UIListBox.ListDirection.BottomToTop;
        AddBottomSpacing(bg);
        CoreBase.Server.Mail.DialogLoad += DialogLoadHandler;
        CoreBase.Server.Mail.DialogUpdate += DialogUpdateHandler;
        if (Mail != null)
        {
            // Starts past the last known message, so the first request fetches the newest page.
            _currentStartIndex = Mail.MessageCount;
            _dialogKey = Mail.Key;
        }
        else
        {
            _currentStartIndex = 0;
        }
        RequestMore();
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        bg.AddChild(new VBottomBorderSpacingControl(12));
    }

    protected virtual void AddLoadMoreControll()
    {
        _loadMore = _listBox.AddChild<MailLoadMore>();
    }

    protected virtual int MessagePageSize()
    {
        return 10;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Mail.DialogLoad -= DialogLoadHandler;
        CoreBase.Server.Mail.DialogUpdate -= DialogUpdateHandler;
    }

    private void RequestMore()
    {
        // Without a dialog key, the first page is requested by user id rather than by index.
        if (string.IsNullOrEmpty(_dialogKey))
        {
            CoreBase.Server.Mail.LoadUserDialog(_userData.Id, MessagePageSize());
            return;
        }
        // Example: with 23 messages and a page size of 10, the requests are start 13 length 10,
        // then start 3 length 10, then start 0 length 3; after that the index is 0 and nothing
        // more is requested.
        int length = Mathf.Min(MessagePageSize(), _currentStartIndex);
        if (length <= 0)
        {
            return;
        }
        CoreBase.Server.Mail.LoadDialog(Braredex.Vikings.Server.API.MailGroup.Private, _dialogKey, _currentStartIndex - length, length);
        _currentStartIndex -= length;   
        // forceCreate keeps the control present to show the waiting state even for the last page;
        // UpdateLoadMore in the load handler removes it once the index reaches 0.
        UpdateLoadMore(true);
        _loadMore.IsWaiting = true;
    }

    private void UpdateLoadMore(bool forceCreate = false)
    {
        if (_currentStartIndex > 0 || forceCreate)
        {
            if (_loadMore != null)
            {   
                return;
            }
            AddLoadMoreControll();
            _loadMore.Clicked += LoadMoreHandler;
        }
        else
        {
            if (_loadMore == null)
            {
                return;
            }
            _loadMore.Clean();
            _loadMore = null;
        }
    }

    private void LoadMoreHandler()
    {
        // DialogLoadHandler unsubscribes after each reply, so it has to be subscribed again before
        // each further page.
        CoreBase.Server.Mail.DialogLoad += DialogLoadHandler;
        RequestMore();    
    }

    protected virtual DynamicControl AddMessagesSeparator(DynamicControl insertBefore)
    {
        return insertBefore;
    }

    private void DialogLoadHandler(MailDialogLoadData data)
    {
        CoreBase.Server.Mail.DialogLoad -= DialogLoadHandler;
        if (!IsCreated)
        {
            return;
        }
        LockUpdate(true);
        foreach (MailMessageData msgData in data.List)
        {
            // The first block has no anchor. Each later block is inserted before the one inserted
            // last, or before a separator that a subclass returns.
            DynamicControl insertBefore = _lastMessage;
            if (_lastMessage != null)
            {
                insertBefore = AddMessagesSeparator(_lastMessage);
            }
            MailMessageBlock block = IoCSetup.Resolve<MailMessageBlock>(msgData, _userData);            
            _listBox.AddChild(block, insertBefore);
            _lastMessage = block;
        }
        UpdateLoadMore();
        if (_loadMore != null)
        {
            _loadMore.IsWaiting = false;
        }
        LockUpdate(false);
    }

    private void DialogUpdateHandler(MailDialogEventData data)
    {
        if (!IsCreated)
        {
            return;
        }
        LockUpdate(true);
        foreach (DialogMailData dialog in data.List)
        {
            // Updates are kept only for this dialog: by key when mail data exists, otherwise by
            // the other user's id.
            if (Mail != null)
            {
                if (dialog.Key != Mail.Key)
                {
                    continue;
                }
            }
            else if (_userData.Id != dialog.User.Id)
            {
                continue;
            }
            AddMessagesSeparator(null);
            MailMessageBlock block = IoCSetup.Resolve<MailMessageBlock>(dialog.Message, dialog.User);
            _listBox.AddChild(block);
            // The message is shown now, so the dialog is marked read on the server.
            CoreBase.Server.Mail.MarkRead(Braredex.Vikings.Server.API.MailGroup.Private, dialog.Key);
        }
        UpdateLoadMore();
        LockUpdate(false);
    }
}
