/// <summary>
/// Shows one private conversation. On creation it records the private group and this dialog's key
/// on the mail manager, adds the message list and an input field, and wires up sending and bookmark
/// insertion; Clean removes these handlers and clears the key.
/// </summary>
public class PrivateMailDialog : MailDialog
{
    private MailInputFieldControl _input;

    public PrivateMailDialog()
        : base("EmptyControl")
    {
    }

    Data.DialogMailData Mail
    {
        get { return MailData as Data.DialogMailData; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        MailManager manager = CoreBase.Game.MailManager;
        manager.OpenedDialogGroup = Braredex.Vikings.Server.API.MailGroup.Private;
        manager.OpenedDialogKey = Mail.Key;

        AddChild(IoCSetup.Resolve<PrivateMailMessageList>());
        _input = IoCSetup.Resolve<MailInputFieldControl>();
        AddChild(_input);
        _input.AddMarkClicked += AddMarkClickedHandler;
        _input.Clicked += SendMessageHandler;
        CoreBase.Game.MailManager.BookmarkSelected += BookmarkSelectedHandler;
    }

    public override void Clean()
    {
        if (_input != null)
        {
            _input.AddMarkClicked -= AddMarkClickedHandler;
            _input.Clicked -= SendMessageHandler;
        }
        CoreBase.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;
        base.Clean();
        MailManager manager = CoreBase.Game.MailManager;
        manager.OpenedDialogGroup = Braredex.Vikings.Server.API.MailGroup.Private;
        // Clearing the key means list items stop marking updates for this dialog as read.
        manager.OpenedDialogKey = string.Empty;     
    }

    public override void UpdateMail()
    {
        PanelCaption = DataHelper.GetUserName(MailData.User);
    }

    void SendMessageHandler(string msg)
    {    
        // Empty input is dropped; otherwise the message goes to the other user with an empty
        // second argument.
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }         
        CoreBase.Server.Mail.SendMessage(Mail.User.Id, string.Empty, msg);
    }

    void AddMarkClickedHandler()
    {
        // The keyboard is hidden before the bookmarks panel opens. The chosen bookmark comes back
        // through BookmarkSelected and is inserted into the input.
        KeyboardWrapper.Instance.Hide();
        PanelManager.OpenBookmarksPanel(true, false);
    }

    void BookmarkSelectedHandler(Point bookmarkPosition)
    {
        _input.AddMark(bookmarkPosition);
    }
}   
