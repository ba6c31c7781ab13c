/*
 * Mail tab of another player's profile: it shows a private message list and an input field, and
 * sends non-empty typed text to the viewed user through the server mail API. Bookmarks picked in
 * the bookmarks panel reach the input through the mail manager's BookmarkSelected event, which the
 * constructor subscribes to. Clean removes that subscription and the input's handlers, so it has
 * to run to detach this control from the shared manager.
 */
using System.Diagnostics.CodeAnalysis;
using Data;

[SuppressMessage ("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Mail")]
public class EnemyPlayerMailControl : DynamicControl
{
    #region Members

    public Data.UserStatistic UserStatistic;

    #endregion

    #region Constructor

    public EnemyPlayerMailControl(Data.UserStatistic userStatistic)
        : base("EmptyControlWithBackground")
    {
        UserStatistic = userStatistic;

        // Subscribed in the constructor, before CreateControls has made the input;
        // BookmarkSelectedHandler checks for that.
        CoreBase.Game.MailManager.BookmarkSelected += BookmarkSelectedHandler;
    }

    #endregion

    #region Cleanup

    public override void Clean()
    {
        if (_input != null)
        {
            _input.AddMarkClicked -= AddMarkKlickedHandler;
            _input.Clicked -= SendMessageHandler;
        }

        CoreBase.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;

        base.Clean();
    }

    #endregion

    #region UI initialization

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        AddTopBorder();

        AddChild<PrivateMailMessageList>(IoCSetup.Resolve<PrivateMailMessageList>());

        _input = IoCSetup.Resolve<MailInputFieldControl>();
        AddChild(_input);
        _input.AddMarkClicked += AddMarkKlickedHandler;
        _input.Clicked += SendMessageHandler;
    }

    /// <summary>
    /// Empty or null text is dropped without a server call; otherwise the message goes to the
    /// viewed user's Id, with string.Empty as the second argument.
    /// </summary>
    private void SendMessageHandler(string v)
    {
        if (string.IsNullOrEmpty(v))
        {
            return;
        }

        CoreBase.Server.Mail.SendMessage(UserStatistic.User.Id, string.Empty, v);
    }

    private void AddMarkKlickedHandler()
    {
        // Opens the bookmarks panel with editing allowed and location bookmarks shown; a pick
        // there comes back through BookmarkSelected.
        PanelManager.OpenBookmarksPanel(editable: true, hideLocationBookmarks: false);
    }

    protected virtual void AddTopBorder()
    {
        AddChild(new VBottomBorderSpacingControl(3));
    }

    #endregion

    #region Properties

    private MailInputFieldControl _input;

    #endregion

    private void BookmarkSelectedHandler(Point bookmarkPosition)
    {
        // Skipped while the input has not yet been created.
        if (_input != null)
            _input.AddMark(bookmarkPosition);
    }
}
