/// <summary>
/// The mailbox: tabs of private dialogs, reports, contacts and system messages. Back first closes an open
/// mail, then the panel.
/// </summary>
public class MailPanel : CaptionPanel
{
    private TabControl _tab;

    protected override void CreateControls()
    {
        base.CreateControls();
        // This is set before the tabs are built.
        DontCleanPanel = true;
        Caption = Language.Mail_Dialog.Win_Name;

        _tab = new TabControl("TabButton", "TabControl");
        AddChild(_tab);

        // The order of the tabs fixes their indices: 0 dialogs, 1 reports, 2 contacts, 3 system,
        // so the stored "tabIndex" refers to this order.
        _tab.AddTab(IoCSetup.Resolve<PrivateMailContent>(_tab), TabButtonIcons.Dialog).Text = Language.Mail_Dialog.Tab_Dialogs;
        _tab.AddTab(IoCSetup.Resolve<ReportMailContent>(_tab), TabButtonIcons.Report).Text = Language.Mail_Dialog.Tab_Reports;
        _tab.AddTab(IoCSetup.Resolve<ContactsContent>(_tab), TabButtonIcons.Contact).Text = Language.Mail_Dialog.Tab_Contacts;
        _tab.AddTab(IoCSetup.Resolve<SystemMailContent>(_tab), TabButtonIcons.System).Text = Language.Mail_Dialog.Tab_System;
        // The stored tab is selected before Changed is subscribed, so selecting it does not run
        // TabChangedHandler.
        _tab.SetSelectedIndex(Data.Get<int>("tabIndex"), true);
        _tab.Changed += TabChangedHandler;
    }

    public override void Clean()
    {
        if (_tab != null)
        {
            _tab.Changed -= TabChangedHandler;
            _tab = null;
        }
        base.Clean();
    }

    private void TabChangedHandler()
    {
        // Saves the chosen tab so the panel opens on it next time.
        Data.Set("tabIndex", _tab.SelectedIndex);
    }

    /// <summary>
    /// Returns true only when the current tab handled Back by closing an open mail. When the panel
    /// is closing, has no tab, or the tab is not a MailContent, it returns false.
    /// </summary>
    public override bool Back()
    {
        if (Data.IsClose || _tab == null)
        {
            return false;
        }
        var content = _tab.GetTab(_tab.SelectedIndex) as MailContent;
        return content != null && content.CloseMail();
    }
}
