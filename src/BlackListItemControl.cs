/*
 * Shows one blacklisted user as a row: name, description, avatar and an open-button label taken
 * from BlacklistUserData. The check button flips IsChecked and raises OnChange, so the owner can
 * recount the selection. The more button opens the user info dialog. The data accessors are
 * virtual, so a subclass can feed the same layout from other data.
 */
using EZData;
using Data;
using static Language;

public class BlackListItemControl : ControlWithAvatar
{
    public event EmptyHandler OnChange;

    private BlacklistUserData _userData;

    private readonly Property<string> _privateOpenBtnLabelProperty = new Property<string>();
    public Property<string> OpenBtnLabelProperty
    {
        get { return _privateOpenBtnLabelProperty; }
    }
    public string OpenBtnLabel
    {
        get { return OpenBtnLabelProperty.GetValue(); }
        set { OpenBtnLabelProperty.SetValue(value); }
    }

    private readonly Property<string> _privateUserNameProperty = new Property<string>();
    public Property<string> UserNameProperty
    {
        get { return _privateUserNameProperty; }
    }
    public string UserName
    {
        get { return UserNameProperty.GetValue(); }
        set { UserNameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCommentProperty = new Property<string>();
    public Property<string> CommentProperty
    {
        get { return _privateCommentProperty; }
    }
    public string Comment
    {
        get { return CommentProperty.GetValue(); }
        set { CommentProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsCheckedProperty = new Property<bool>();
    public Property<bool> IsCheckedProperty
    {
        get { return _privateIsCheckedProperty; }
    }
    public bool IsChecked
    {
        get { return IsCheckedProperty.GetValue(); }
        set { IsCheckedProperty.SetValue(value); }
    }

    public BlackListItemControl(BlacklistUserData data) : base("BlackListPannel/BlackListItem")
    {
        // Width is fixed rather than stretched by the layout.
        IsFlexibleWidth = false;
        _userData = data;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        UserName = DataUserName;
        Comment = DataUserDescription;
        OpenBtnLabel = ButtonText;
        // Uses InitAvatar from ControlWithAvatar with the photo from the overridable accessor.
        InitAvatar(DataUserPhoto);
    }

    public virtual void MoreBtnClick()
    {
        PanelManager.OpenUserInfoDialog(_userData);
    }

    public void CheckClick()
    {
        // Flips the state before notifying, so OnChange handlers see the new value.
        IsChecked = !IsChecked;

        if (OnChange != null)
        {
            OnChange();
        }
    }

    public virtual int UserId
    {
        get
        {
            return _userData.Id;
        }
    }

    protected virtual string DataUserName
    {
        get
        {
            return _userData.Name;
        }
    }

    protected virtual string DataUserDescription
    {
        get
        {
            return _userData.Description;
        }
    }

    protected virtual string DataUserPhoto
    {
        get
        {
            return _userData.Photo;
        }
    }

    protected virtual int Fraction
    {
        get
        {
            return _userData.Fraction;
        }
    }

    protected string ButtonText
    {
        get
        {
            return Common.Open;
        }
    }
}
