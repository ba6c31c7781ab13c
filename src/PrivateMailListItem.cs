/*
 * Shows one private dialog as a list row, with the other user's avatar and name, the last message,
 * its direction, its time and the unread state. Updates from the server raise the stored message
 * count and are marked read when the dialog is open.
 */
using Data;
using UnityEngine;

public class PrivateMailListItem : MailListItem
{
    public PrivateMailListItem(MailData mail)
        : base(mail, "Mail/Private/ListItem")
    {
    }

    public DialogMailData DialogMail
    {
        get
        {
            return Mail as DialogMailData;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        InitAvatar(Mail.User.Photo);
    }

    public override void UpdateMail(MailData mail)
    {         
        MailManager manager = CoreBase.Game.MailManager;
        // If this dialog is the one open in the private group, the incoming update is marked read.
        if (manager.OpenedDialogGroup == Braredex.Vikings.Server.API.MailGroup.Private && 
            manager.OpenedDialogKey == Mail.Key)
        {
            mail.Unread = false;
        }
        DialogMailData data = mail as DialogMailData;
        // The stored count plus one: a row holding 4 messages becomes 5 after one update.
        data.MessageCount = DialogMail.MessageCount + 1;
        Mail.Update(mail); 
        base.UpdateMail(mail);
    }

    protected override void UpdateData()
    {
        Nickname = DataHelper.GetUserName(Mail.User);
        if (Application.isEditor)
        {
            // In the editor only, the user id is appended, so a row reads like "Name (42)".
            Nickname += " (" + Mail.User.Id + ")";
        }
        IsInMessage = DialogMail.Message.Direction == Braredex.Vikings.Server.API.MailDirection.In;
        LastMessage = DialogMail.Message.Message;
        UpdateDateTime();
        Unread = Mail.Unread;
    }

    public void AvatarClick()
    {
    }
}
