/*
 * Builds a mail form to the user stored under "leader". It shows a placeholder background and
 * requests that user's statistics. When they arrive, it stores them under "user" and replaces the
 * placeholder with the message list and an input field. Sending and inserting map bookmarks go
 * through that input field.
 */
using Data;

public class EnemyAllianceLeaderWriteMailControl : DynamicControl
{
	#region Private Fields

	private MailBackgroundControl _back;
	private MailInputFieldControl _input;

	#endregion
	#region Constructors
	
	public EnemyAllianceLeaderWriteMailControl()
		:
		base(null)
	{
	}
	#endregion

	#region Methods

	public override void Clean()
	{
		CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		
		// _input stays null until the statistics arrive.
		if (null != _input)
		{
			_input.AddMarkClicked -= AddMarkClickedHandler;
		}

		CoreBase.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;
		base.Clean();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;

		AddTopBorder();

		_back = AddChild<MailBackgroundControl>();

		UserData data = Data.Get<UserData>("leader");

		CoreBase.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
		CoreBase.Game.EnemyManager.RequestStatistic(data.Id);
	}

	protected virtual void AddTopBorder()
	{
	}

	#endregion

	#region Handlers

	private void UserStatisticReceivedHandler(UserStatistic userStatistic)
	{
		// One-shot: the handler unsubscribes itself on the first reply.
		CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;

		Data.Set("user", userStatistic);
		CoreBase.Game.MailManager.BookmarkSelected += BookmarkSelectedHandler;

		_back.Clean();

		AddChild<PrivateMailMessageList>(IoCSetup.Resolve<PrivateMailMessageList>());
		_input = IoCSetup.Resolve<MailInputFieldControl>();
		AddChild<MailInputFieldControl>(_input);
		_input.AddMarkClicked += AddMarkClickedHandler;
		_input.Clicked += SendMailHandler;

	}

	private void SendMailHandler(string v)
	{
		// Empty text is not sent.
		if (string.IsNullOrEmpty(v)) return;
		CoreBase.Server.Mail.SendMessage(GetData<UserStatistic>("user").User.Id, string.Empty, v);
	}

	private void AddMarkClickedHandler()
	{
		PanelManager.OpenBookmarksPanel(true, false);
	}

	private void BookmarkSelectedHandler(Point bookmarkPosition)
	{
		if (_input != null)
		{
			_input.AddMark(bookmarkPosition);
		}
	}
	#endregion


}
