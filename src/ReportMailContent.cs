/// <summary>
/// Shows report mails as a list plus a detail dialog with previous, next and remove buttons. The
/// dialog is created lazily once a mail is current, and its button events are subscribed only at
/// creation, so repeated CreateDialog calls don't stack handlers. FrameUpdate refreshes the
/// navigation targets every frame from the list's neighbours of the current mail, and the handlers
/// move through those same neighbours. Removal falls back to the previous mail, then the next, and
/// leaves the panel when neither exists. Clean unsubscribes the list event before the base cleanup
/// runs.
/// </summary>
public class ReportMailContent : MailContent
{
    public ReportMailContent(TabControl tab) : base(tab)
    {
    }

    protected override void CreateList()
    {
        _list = AddChild(IoCSetup.Resolve<ReportMailList>());
        _list.MailControlVisibilityChanged += setFullBorderVisible;
    }

    public override void Clean()
    {
        if (_list != null)
        {
            _list.MailControlVisibilityChanged -= setFullBorderVisible;
        }

        base.Clean();
    }

    protected override void CreateDialog()
    {
        if (_current == null)
        {
            return;
        }

        if (_dialog == null)
        {
            _dialog = AddChild(IoCSetup.Resolve<ReportMailDialog>());

            _dialog.PrevClicked += PrevClickedHandler;
            _dialog.NextClicked += NextClickedHandler;
            _dialog.RemoveClicked += RemoveClickedHandler;
        }

        base.CreateDialog();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // some very initial situation
        if (_list == null || _dialog == null || _current == null)
        {
            return;
        }

        var prev = _list.GetPrev(_current);
        var next = _list.GetNext(_current);

        _dialog.UpdateNavigation(prev, next);
    }

    private void PrevClickedHandler()
    {
        if (_list == null || _dialog == null || _current == null)
        {
            return;
        }

        var prev = _list.GetPrev(_current);

        if (prev == null)
        {
            return;
        }

        _list.UpdateItem(prev);
        ShowMail(prev);
    }

    private void NextClickedHandler()
    {
        if (_list == null || _dialog == null || _current == null)
        {
            return;
        }

        var next = _list.GetNext(_current);

        if (next == null)
        {
            return;
        }

        _list.UpdateItem(next);
        ShowMail(next);
    }

    private void RemoveClickedHandler()
    {
        if (_list == null || _dialog == null || _current == null)
        {
            return;
        }

        // The neighbour is looked up before RemoveByKey, while the current mail is still in the
        // list; the previous mail is preferred over the next.
        var nextOrPrev = _list.GetPrev(_current) ?? _list.GetNext(_current);

        _list.RemoveByKey(_current.Key);

        if (nextOrPrev == null)
        {
            PanelManager.Back();
        }
        else
        {
            ShowMail(nextOrPrev);
        }
    }
}
