/// <summary>
/// Lists the private-mail dialogs. It fixes the mail group and the count to the private ones and
/// builds each row as a PrivateMailListItem. While created, it follows server dialog events, adding
/// new dialogs in sorted order and updating existing rows.
/// </summary>
public class PrivateMailList : MailList
{
    public PrivateMailList()
    {
    }

    protected override Braredex.Vikings.Server.API.MailGroup MailGroup
    {
        get { return Braredex.Vikings.Server.API.MailGroup.Private; }
    }

    protected override int MailCount
    {
        get { return CoreBase.Game.User.PrivateCount; }
    }

    protected override MailListItem CreateItem(Data.MailData data)
    {
        return IoCSetup.Resolve<PrivateMailListItem>(data);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Server.Mail.DialogsAdd += DialogsAddHandler;
        CoreBase.Server.Mail.DialogUpdate += DialogUpdateHandler;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Mail.DialogsAdd -= DialogsAddHandler;
        CoreBase.Server.Mail.DialogUpdate -= DialogUpdateHandler;
    }

    protected void DialogsAddHandler(Data.MailDialogEventData data)
    {
        SortAndAddItems(data.List);
    }

    protected void DialogUpdateHandler(Data.MailDialogEventData data)
    {
        UpdateItems(data.List);
    }

    protected void CounterChangedHandler(Data.MailCounterData data)
    {
        // Counter changes for any other mail group are ignored.
        if (data.Group != Braredex.Vikings.Server.API.MailGroup.Private)
        {
            return;
        }
        // For private mail it asks for more with the arguments -1 and 0.
        RequestMore(-1, 0);
    }
}
