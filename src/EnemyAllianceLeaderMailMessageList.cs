/*
 * Shows a paged private mail dialog with the player stored under "user", with the newest messages
 * at the bottom and older ones loaded ten at a time. The first request loads the dialog by user
 * id. Its reply gives the dialog key and how many older messages remain, and later requests page
 * backwards by that key. Live updates for the same dialog are appended and marked read.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public class EnemyAllianceLeaderMailMessageList : DynamicControl
{
	#region Private Fields

	private string _dialogKey = string.Empty;
	/// <summary>
	/// Count of older messages not yet loaded; requests page backwards from it.
	/// </summary>
	private int _currentStartIndex;

	private DynamicControl _lastMessage;

	private MailLoadMore _loadMore;
	private ListBox _listBox;

	#endregion
	#region Constructors

	public EnemyAllianceLeaderMailMessageList()
		:
		base(null)
	{

	}

	#endregion

	#region Methods

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleWidth = IsFlexibleHeight = true;

		AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(3));
		_listBox = AddChild<ListBox>();
		_listBox.ListDirection = UIListBox.ListDirection.BottomToTop;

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

	#region Methods

	private void RequestMore()
	{

		if (string.IsNullOrEmpty(_dialogKey))
		{
			CoreBase.Server.Mail.LoadUserDialog(GetData<UserStatistic>("user").User.Id, 10);
		}
		else
		{
			const int MessageCount = 10;
			// Example: with 25 messages left, count is 10 and the request starts at (25 − 10) + 1
			// = 16, which leaves 15. The next pages take 15 and then 5, and at 0 nothing is
			// requested.
			var count = Math.Min(MessageCount, _currentStartIndex);
			if (count <= 0) return;
			CoreBase.Server.Mail.LoadDialog(MailGroup.Friends, _dialogKey, (_currentStartIndex - count) + 1, count);
			_currentStartIndex -= count;
		}

		// Forces the load-more row to exist, so its waiting state can show during the request.
		UpdateLoadMore(true);

		_loadMore.IsWaiting = true;
	}

	private void UpdateLoadMore(bool forceCreate = false)
	{
		if (_currentStartIndex > 0 || forceCreate)
		{
			if (null == _loadMore)
			{
				_loadMore = _listBox.AddChild<MailLoadMore>();
				_loadMore.Clicked += LoadMoreHandler;
			}
		}
		else
		{
			if (null == _loadMore) return;
			_loadMore.Clean();
			_loadMore = null;
		}
	}
	
	private void LoadMoreHandler()
	{
		RequestMore();
	}

	#endregion

	#region Handlers

	private void DialogLoadHandler(MailDialogLoadData data)
	{
		if (!IsCreated) return;
		LockUpdate(true);

		if (string.IsNullOrEmpty(_dialogKey))
		{
			// Only the first load sets the remaining count, as the total minus those received,
			// e.g. 35 − 10 = 25.
			_currentStartIndex = (data.Count - data.List.Count);
		}
			
		_dialogKey = data.Key;
		
		foreach (Data.MailMessageData messageData in data.List)
		{
			MailMessageBlock control = IoCSetup.Resolve<MailMessageBlock>(messageData, GetData<UserStatistic>("user").User);

			control.Type = MailMessageBlock.MessageType.IsNotEnemyDialog;

			// The previously added block is passed along with each new one, and _lastMessage
			// carries over to the next page.
			_listBox.AddChild<MailMessageBlock>(control, _lastMessage);
			_lastMessage = control;
		}

		// Without force, the load-more row is removed once no older messages remain.
		UpdateLoadMore();

		if (_loadMore != null)
		{
			_loadMore.IsWaiting = false;
		}

		LockUpdate(false);
	}

	private void DialogUpdateHandler(MailDialogEventData data)
	{
		if (!IsCreated) return;
		LockUpdate(true);

		foreach (DialogMailData dialogmail in data.List)
		{
			CoreBase.LogVerbose2("Key: " + dialogmail.Key);
			// Before the dialog's key is known, its messages are those of the dialog's player.
			if (!string.IsNullOrEmpty(_dialogKey) ? dialogmail.Key != _dialogKey : dialogmail.User.Id != GetData<UserStatistic>("user").User.Id) continue;
			MailMessageBlock control = IoCSetup.Resolve<MailMessageBlock>(dialogmail.Message, GetData<UserStatistic>("user").User);

			control.Type = MailMessageBlock.MessageType.IsNotEnemyDialog;

			_listBox.AddChild<MailMessageBlock>(control);
			// Only the first entry of an update for this dialog is shown, and the break stops the loop there. The
			// dialog is marked read right away because it is open.
			CoreBase.Server.Mail.MarkRead(MailGroup.Friends, dialogmail.Key);
			break;
		}
		UpdateLoadMore();
		
		LockUpdate(false);
	}
	#endregion
	#endregion
}
