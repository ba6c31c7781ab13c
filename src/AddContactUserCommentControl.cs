/*
 * Modal dialog for adding the user stored under data key "user" as a contact, with a comment of up
 * to 120 characters. Its EZData properties are bound by the prefab, and each change to
 * CommentTextProperty runs CheckSize through OnChange so CharactersCount always shows the
 * characters left. UpdateControls fills the captions, clears the comment and refreshes the
 * counter. SaveClick sends the contact to the server and goes back. Subclasses replace the save
 * label and the save action through the two virtual methods.
 */
using EZData;

using Braredex.Vikings.Server.API;

using UnityEngine;

public class AddContactUserCommentControl : DialogControl
{
    /// <summary>
    /// Only the remaining-characters counter uses this limit.
    /// </summary>
    const int MaxCharacters = 120;

    private readonly Property<string> _privateCharactarsCaptionProperty = new Property<string>();
    private readonly Property<string> _privateCharactersCountProperty = new Property<string>();
    private readonly Property<string> _privateSaveButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateCommentTextProperty = new Property<string>();

    public AddContactUserCommentControl()
        : base("EnemyPlayerPanel/Modal/InputCommentControl")
    {
        // Subscribed here and removed in Clean, so every comment change recomputes the counter
        // while the control is alive.
        this.CommentTextProperty.OnChange += CheckSize;
    }

    public Property<string> CharactarsCaptionProperty { get { return this._privateCharactarsCaptionProperty; } }
    public string CharactarsCaption
    {
        get
        {
            return CharactarsCaptionProperty.GetValue();
        }
        set
        {
            CharactarsCaptionProperty.SetValue(value);
        }
    }

    public Property<string> CharactersCountProperty { get { return this._privateCharactersCountProperty; } }
    public string CharactersCount
    {
        get
        {
            return CharactersCountProperty.GetValue();
        }
        set
        {
            CharactersCountProperty.SetValue(value);
        }
    }

    public Property<string> SaveButtonTextProperty { get { return this._privateSaveButtonTextProperty; } }
    public string SaveButtonText
    {
        get
        {
            return SaveButtonTextProperty.GetValue();
        }
        set
        {
            SaveButtonTextProperty.SetValue(value);
        }
    }

    public Property<string> CancelButtonTextProperty { get { return this._privateCancelButtonTextProperty; } }
    public string CancelButtonText
    {
        get
        {
            return CancelButtonTextProperty.GetValue();
        }
        set
        {
            CancelButtonTextProperty.SetValue(value);
        }
    }

    public Property<string> CommentTextProperty { get { return this._privateCommentTextProperty; } }
    public string CommentText
    {
        get
        {
            return CommentTextProperty.GetValue();
        }
        set
        {
            CommentTextProperty.SetValue(value);
        }
    }

    public override void Clean()
    {
        // Undoes the subscription made in the constructor before the base cleanup runs.
        CommentTextProperty.OnChange -= CheckSize;
        base.Clean();
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        this.CancelButtonText = Language.Common.Cancel;
        this.SaveButtonText = GetSaveButtonText();
        this.CharactarsCaption = Language.Information_AboutOtherPlayers_Dialog.CommentContact;
        // CheckSize is also called directly below, so the counter reads 120 here whether or not
        // this assignment raises OnChange.
        this.CommentText = string.Empty;
        CheckSize();
    }

    /// <summary>
    /// Label for the save button; AddBlacklistUserCommentControl overrides it to return the Block
    /// text.
    /// </summary>
    protected virtual string GetSaveButtonText()
    {
        return Language.Common.Save;
    }

    public virtual void SaveClick()
    {
        // The target user comes from the control's bound data under key "user", which
        // UpdateControls does not validate.
        var userData = this.Data.Get<Data.UserData>("user");
        
        CoreBase.Server.Contacts.AddContact( userData.Id, DataHelper.GetUserName(userData), CommentText, userData.Photo , userData.Fraction);
        SoundManager.Instance.PlaySoundByName("add_contact_alert", false, string.Empty);
        // Unlike the blacklist variant, the dialog is not reset before going back.
        PanelManager.Back();
    }

    public void CancelClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
        PanelManager.Back();
    }
    
    private void CheckSize()
    {
        // Remaining characters, clamped at zero: 100 typed gives "20", and 130 typed gives "0"
        // rather than "-10".
        CharactersCount = (CommentText.Length > MaxCharacters) ? "0" : (MaxCharacters - CommentText.Length).ToString();
    }
}
