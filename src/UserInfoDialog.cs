using Data;

/// <summary>
/// Base for a compact dialog that shows a user either from the blacklist or from saved contacts,
/// chosen by the bound "type". It reads the bound "user" as both data types and takes the id, name
/// and comment from the one that matches the type. It then lays out a caption, an info control and
/// a comment control with spacing hooks that subclasses can change. Finally it requests fuller user
/// info from the blacklist or contacts manager, and the callback updates the info control.
/// </summary>
public abstract class UserInfoDialog : CompactDialog
{
    UserInfoControl      _infoControl;
    UserInfoDialogType   _type;
    
    protected UserInfoDialog() : base("EmptyDialogWithShading")
    {
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(25)));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        BlacklistUserData blacklistMsg = Data.Get<BlacklistUserData>("user");
        // Both reads use the "user" key; only the one that matches the type is read from below.
        ContactData       contactMsg   = Data.Get<ContactData>("user");
        _type                          = Data.Get<UserInfoDialogType>("type");
        bool              isBlacklist  = _type == UserInfoDialogType.Blacklist;

        int    userId  = isBlacklist ? blacklistMsg.Id          : contactMsg.Id;
        string name    = isBlacklist ? blacklistMsg.Name        : contactMsg.Name;
        string comment = isBlacklist ? blacklistMsg.Description : contactMsg.Description;

        var caption = new DialogCaptionControl(_type == UserInfoDialogType.Blacklist ? Language.Blacklist_Dialog.PlayerIsBlocked  : Language.Mail_Dialog.SavedContact);
        AddCompactControl(this.AddChild(caption));

        var bg = AddChild<ModalBackground>(new ModalBackground());
        AddBackgroundTopSpacing(bg);

        // Kept in a field because the user info callback updates this control.
        _infoControl = IoCSetup.Resolve<UserInfoControl>(userId, name);
        AddCompactControl(bg.AddChild(_infoControl));
        AddSpacing(bg);

        AddCompactControl(bg.AddChild<BlacklistUserCommentControl>(new BlacklistUserCommentControl(userId, comment)));

        AddBottomSpacing(bg);

        // The request goes to the manager that matches the dialog type, and both managers report
        // back through the same callback.
        if (_type == UserInfoDialogType.Blacklist)
        {
            CoreBase.Game.BlacklistManager.GetUserInfo(userId, UserInfoRecieved);
        }
        else
        {
            CoreBase.Game.ContactsManager.GetUserInfo(userId, UserInfoRecieved);
        }
    }

    private void UserInfoRecieved(Data.UserData obj)
    {
        _infoControl.UpdateData(obj);
    }

    protected virtual void AddBackgroundTopSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11)));
    }

    /// <summary>
    /// Subclasses supply the spacing placed between the info control and the comment control.
    /// </summary>
    protected abstract void AddSpacing(DynamicControl layout);
}
