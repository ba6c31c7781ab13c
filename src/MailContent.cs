/// <summary>
/// One tab of the mail panel: a list of mail and, once a mail is chosen, the dialog that shows it
/// in the list's place. Subclasses create their own list and dialog.
/// </summary>
public abstract class MailContent : DynamicControl
{
    protected readonly TabControl _tab;
    protected MailList _list;
    protected MailDialog _dialog;
    protected Data.MailData _current;

    protected MailContent(TabControl tab)
        : base("EmptyControl")
    {
        _tab = tab;
    }

    readonly EZData.Property<bool> _privateFullBorderVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> FullBorderVisibleProperty { get { return _privateFullBorderVisibleProperty; } }
    public bool FullBorderVisible
    {
        get { return FullBorderVisibleProperty.GetValue(); }
        set { FullBorderVisibleProperty.SetValue(value); }
    }

    /// <summary>True while a mail is open in place of the list.</summary>
    public bool IsMailShown
    {
        get { return _current != null; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        CreateList();
        if (_list != null)
        {
            _list.MailSelected += MailSelectedHandler;
        }
        CreateDialog();
    }

    public override void Clean()
    {
        if (_list != null)
        {
            _list.MailSelected -= MailSelectedHandler;
        }
        base.Clean();
        _list = null;
        _dialog = null;
        _current = null;
    }

    protected abstract void CreateList();

    /// <summary>
    /// Shows the current mail in the dialog, which subclasses create first, and hides the list. A
    /// report's dialog draws it once it is full; until then it waits for the server's mal.opn.
    /// </summary>
    protected virtual void CreateDialog()
    {
        if (_dialog == null || _current == null)
        {
            return;
        }
        _dialog.Visible = true;
        if (_list != null)
        {
            _list.Visible = false;
        }
        if (!(_dialog is ReportMailDialog) || ((Data.ReportMailData)_current).IsFull)
        {
            _dialog.UpdateMail();
        }
        Update();
    }

    /// <summary>The list's mail control bar shows; the full border goes with it.</summary>
    protected void setFullBorderVisible(bool visible)
    {
        FullBorderVisible = visible;
    }

    /// <summary>
    /// A mail chosen in the list is opened as the dialogs' prev and next open theirs: the list
    /// marks it read on the server first.
    /// </summary>
    private void MailSelectedHandler(Data.MailData mail)
    {
        _list.UpdateItem(mail);
        ShowMail(mail);
    }

    public void ShowMail(Data.MailData mail)
    {
        if (mail == null)
        {
            return;
        }
        _current = mail;
        Data.Set("mail", mail);
        CreateDialog();
    }

    /// <summary>Closes the open mail and shows the list again; false when no mail was open.</summary>
    public virtual bool CloseMail()
    {
        if (_current == null)
        {
            return false;
        }
        _current = null;
        if (_dialog != null)
        {
            _dialog.Clean();
            _dialog = null;
        }
        if (_list != null)
        {
            _list.Visible = true;
        }
        Update();
        return true;
    }
}
