/// <summary>
/// Modal dialog for editing the comment stored for another user, either on the blacklist or in the
/// contacts list. The constructor keeps the user id and the original text and hooks CheckSize to
/// comment edits. UpdateControls fills the localized captions, resets the comment to the original
/// text and recomputes the remaining character count. SaveClick sends changed text to the blacklist
/// or contacts server API, chosen by the "type" entry in Data, and then closes the dialog. Clean
/// detaches the edit handler.
/// </summary>
public class BlacklistUserCommentControl : DialogControl
{
    /// <summary>
    /// Used only to compute the remaining-characters caption. Nothing here truncates longer text.
    /// </summary>
    private const int MaxCharacters = 120;
    private readonly int _userId;
    private readonly string _description;
    private readonly EZData.Property<string> _privateCharactarsCaptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCharactersCountProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateSaveButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCancelButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCommentTextProperty = new EZData.Property<string>();

    public BlacklistUserCommentControl(int userId, string description)
        : base("EnemyPlayerPanel/Modal/InputCommentControl2")
    {
        _userId = userId;
        _description = description;
        // Attached once in the constructor and detached in Clean, so every edit recomputes the
        // counter.
        CommentTextProperty.OnChange += CheckSize;
    }

    public EZData.Property<string> CharactarsCaptionProperty
    {
        get { return _privateCharactarsCaptionProperty; }
    }

    public string CharactarsCaption
    {
        get { return CharactarsCaptionProperty.GetValue(); }
        set { CharactarsCaptionProperty.SetValue(value); }
    }

    public EZData.Property<string> CharactersCountProperty
    {
        get { return _privateCharactersCountProperty; }
    }

    public string CharactersCount
    {
        get { return CharactersCountProperty.GetValue(); }
        set { CharactersCountProperty.SetValue(value); }
    }

    public EZData.Property<string> SaveButtonTextProperty
    {
        get { return _privateSaveButtonTextProperty; }
    }

    public string SaveButtonText
    {
        get { return SaveButtonTextProperty.GetValue(); }
        set { SaveButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> CancelButtonTextProperty
    {
        get { return _privateCancelButtonTextProperty; }
    }

    public string CancelButtonText
    {
        get { return CancelButtonTextProperty.GetValue(); }
        set { CancelButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> CommentTextProperty
    {
        get { return _privateCommentTextProperty; }
    }

    public string CommentText
    {
        get { return CommentTextProperty.GetValue(); }
        set { CommentTextProperty.SetValue(value); }
    }
    
    public override void Clean()
    {
        CommentTextProperty.OnChange -= CheckSize;
        base.Clean();
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        CancelButtonText = Language.Common.Cancel;
        SaveButtonText = Language.Common.Save;
        CharactarsCaption = Language.Information_AboutOtherPlayers_Dialog.CommentContact;
        // Each UpdateControls call restores the original description, so edits not yet saved are
        // discarded.
        CommentText = _description;
        CheckSize();
    }

    public void SaveClick()
    {
        // Unchanged text sends nothing, and the dialog also stays open.
        if (_description != CommentText)
        {
            if (this.Data.Get<UserInfoDialogType>("type") == UserInfoDialogType.Blacklist)
            {
                CoreBase.Server.BlackList.UpdateBlackuser(_userId, CommentText);
            }
            else
            {
                CoreBase.Server.Contacts.UpdateContact(_userId, CommentText);
            }

            // CancelClick is reused to play the close sound and step back from this panel.
            CancelClick();
        }
    }

    public void CancelClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false);
        PanelManager.Back();
    }

    private void CheckSize()
    {
        // The counter never goes negative. With 100 characters it shows "20", and with 130
        // characters it shows "0".
        CharactersCount = CommentText.Length > MaxCharacters ? "0" : (MaxCharacters - CommentText.Length).ToString();
    }
}
