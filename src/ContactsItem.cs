/*
 * Presents one contact as a checkable list row: the base row reads the id, name, description and
 * photo through these overrides, and the more button opens that contact's user info dialog.
 */
using Data;

public class ContactsItem : BlackListItemControl
{
    public ContactsItem(ContactData contact)
        : base(null)
    {
        IsFlexibleWidth = true;
        Contact = contact;
    }

    public ContactData Contact { get; private set; }

    public override void MoreBtnClick()
    {
        PanelManager.OpenUserInfoDialog(Contact);
    }

    public override int UserId
    {
        get { return Contact.Id; }
    }

    protected override string DataUserName
    {
        get { return Contact.Name; }
    }

    protected override string DataUserDescription
    {
        get { return Contact.Description; }
    }

    protected override string DataUserPhoto
    {
        get { return Contact.PhotoUrl; }
    }
}
