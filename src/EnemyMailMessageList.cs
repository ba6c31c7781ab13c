/*
 * Bottom-to-top list of the mail dialog with one user, loaded from the server in pages of up to
 * 10. CreateControls subscribes to the mail events and asks for the user's newest messages. The
 * first DialogLoad reply sets the dialog key and the count of older messages still unloaded. Each
 * click on the load-more item then requests the page just before them. DialogUpdate appends an
 * incoming message from this user and marks it read, and Clean removes both event handlers.
 */
using System;

using Data;

using Braredex.Vikings.Server.API;

using UnityEngine;

public class EnemyMailMessageList : DynamicControl
{
    /// <summary>
    /// Number of older messages not yet loaded; it also marks where the next page ends, and 0 means
    /// the whole dialog is loaded.
    /// </summary>
    private int _currentStartIndex;
    /// <summary>
    /// Last block added by DialogLoadHandler, used as the position reference for the next inserted
    /// block.
    /// </summary>
    private DynamicControl _lastMessage;
    /// <summary>
    /// Stays empty until the first DialogLoad reply; while it is empty, RequestMore asks for the
    /// user's dialog instead of a page by key.
    /// </summary>
    private string _dialogKey = string.Empty;
    private MailLoadMore _loadMore;
    private ListBox _listBox;
    private UserData _userData;

    public EnemyMailMessageList() : base(null)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(3), -1);
        _listBox = AddChild<ListBox>();
        _listBox.Anchor = HorizontalAnchor.Center;
        _listBox.ListDirection = UIListBox.ListDirection.BottomToTop;

        _userData = GetData<UserStatistic>("user").User;

        CoreBase.Server.Mail.DialogLoad += DialogLoadHandler;
        CoreBase.Server.Mail.DialogUpdate += DialogUpdateHandler;

        _currentStartIndex = 0;
        RequestMore();
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Server.Mail.DialogLoad -= DialogLoadHandler;
        CoreBase.Server.Mail.DialogUpdate -= DialogUpdateHandler;
    }

	private void RequestMore()
	{
        if (string.IsNullOrEmpty(_dialogKey))
        {
            CoreBase.Server.Mail.LoadUserDialog(_userData.Id, 10);
        }
        else
	    {
	        // With 15 messages left, the request is start 6, count 10 and the index drops to 5.
	        // The next request is start 1, count 5, leaving 0.
	        var count = Mathf.Min(10, _currentStartIndex);
            
            if (count <= 0)
	        {
	            return;
	        }

            CoreBase.Server.Mail.LoadDialog(MailGroup.UserMessages, _dialogKey, _currentStartIndex - count + 1, count);
            _currentStartIndex -= count;
	    }

        // forceCreate shows the load-more item in waiting state even on the first request, while
        // the index is still 0.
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

            _loadMore = _listBox.AddChild<MailLoadMore>();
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
		RequestMore();
	}

	private void DialogLoadHandler(MailDialogLoadData data)
	{
		if (!IsCreated)
		{
			return;
		}

		LockUpdate(true);
        if (string.IsNullOrEmpty(_dialogKey))
        {
            // Set only from the first reply: 25 messages in total with 10 returned leaves 15 older
            // ones.
            _currentStartIndex = data.Count - data.List.Count;
        }
        
		_dialogKey = data.Key;
	    foreach (var d in data.List)
		{
			var msg = IoCSetup.Resolve<MailMessageBlock>(d, _userData);
            msg.Type = MailMessageBlock.MessageType.IsEnemyDialog;
		    _listBox.AddChild<MailMessageBlock>(msg, _lastMessage);
			_lastMessage = msg;
		}

	    // Without forceCreate this removes the load-more item once the index reaches 0.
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

		foreach (var msg in data.List)
		{
			// Only the first message in the event that comes from this user is shown and marked
			// read; the break skips any others.
			if (_userData.Id != msg.User.Id)
			{
				continue;
			}

			var msgBlock = IoCSetup.Resolve<MailMessageBlock>(msg.Message, _userData);
			msgBlock.Type = MailMessageBlock.MessageType.IsEnemyDialog;
			_listBox.AddChild<MailMessageBlock>(msgBlock, -1);
            CoreBase.Server.Mail.MarkRead(MailGroup.UserMessages, msg.Key);
			break;
		}

		UpdateLoadMore();

		LockUpdate(false);
	}
}
