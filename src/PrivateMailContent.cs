/// <summary>
/// Private-mail form of the mail content: it builds a private mail list, passes the list's
/// bottom-control visibility changes to the full border, and creates a private dialog only when
/// _current is set.
/// </summary>
public class PrivateMailContent : MailContent
{
    public PrivateMailContent(TabControl tab) : base(tab)
    {
    }

    protected override void CreateList()
    {
        _list = AddChild(IoCSetup.Resolve<PrivateMailList>());        
        _list.MailControlVisibilityChanged += setFullBorderVisible;
    }

    public override void Clean()
    {
        _list.MailControlVisibilityChanged -= setFullBorderVisible;
        base.Clean();
    }

    protected override void CreateDialog()
    {
        if (_current == null)
        {
            return;
        }
        _dialog = AddChild<PrivateMailDialog>();
        base.CreateDialog();
    }
}
