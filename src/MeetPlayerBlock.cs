/*
 * Backs the dialog where a player sets a name and picks one of ten built-in avatar images, and
 * where a Facebook login can start. CreateControls records how many rename and avatar-change items
 * the user holds, fills the bound labels and textures, and stores the current avatar path as both
 * the old and the pending value. AvatarClick replaces the pending path and the preview.
 * SaveBtnClick checks the name and both item counts, sends a name change and an avatar change only
 * when each differs from the stored value, then goes back. FacebookConnectClick attaches three
 * handlers; the login handlers detach on success or on a confirmed failure, and a loaded Facebook
 * name swaps this dialog for MeetPlayerFBLoggedInPanel.
 */
using System;
using System.Reflection;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using ItemType = Braredex.Vikings.Server.API.Dictionary.ItemType;

internal class MeetPlayerBlock : DynamicControl
{
    /// <summary>
    /// Avatar path that Save will submit. It starts equal to the user's current avatar and is
    /// replaced by AvatarClick. SaveBtnClick calls Equals on it, so it must be non-null once
    /// CreateControls has run.
    /// </summary>
    private string _newAvatarUrl;

    /// <summary>
    /// Avatar path the user had when the block was built. It is read only for the change check in
    /// SaveBtnClick and for the initial SelectedAvatar index.
    /// </summary>
    private string _oldAvatarUrl;

    /// <summary>
    /// Count of the rename item taken once in CreateControls, or 0 when the user has no record of
    /// it. It is not refreshed later, so Save judges by this snapshot.
    /// </summary>
    private int _itemNameCount;

    /// <summary>
    /// Count of the avatar-change item, also taken once in CreateControls. While it is 0, Save
    /// shows the missing-item alert.
    /// </summary>
    private int _itemAvatarCount;

    /// <summary>
    /// Each backing Property field holds one bindable value. The public XProperty getter returns
    /// the Property object itself, and the plain X property reads and writes it through GetValue
    /// and SetValue.
    /// </summary>
    readonly Property<string> _privatePlayerNameLabelProperty = new Property<string>();

    readonly Property<string> _privatePlayerNameInputProperty = new Property<string>();

    readonly Property<string> _privateSelectAvatarLabelProperty = new Property<string>();

    readonly Property<string> _privateFacebookInfoLabelProperty = new Property<string>();

    readonly Property<string> _privatePrizeProperty = new Property<string>();

    readonly Property<string> _privateSaveBtnLabelProperty = new Property<string>();

    readonly Property<string> _privateDetailsBtnLabelProperty = new Property<string>();

    /// <summary>
    /// Ten thumbnail slots. LoadAvatars fills them by looking up the public names Avatar1 to
    /// Avatar10 through reflection, so renaming one of those properties leaves its slot empty
    /// without any error.
    /// </summary>
    readonly Property<Texture2D> _privateAvatar1Property = new Property<Texture2D>();

    readonly Property<Texture2D> _privateAvatar2Property = new Property<Texture2D>();

    readonly Property<Texture2D> _privateAvatar3Property = new Property<Texture2D>();

    readonly Property<Texture2D> _privateAvatar4Property = new Property<Texture2D>();

    readonly Property<Texture2D> _privateAvatar5Property = new Property<Texture2D>();

    readonly Property<Texture2D> _privateAvatar6Property = new Property<Texture2D>();

    readonly Property<Texture2D> _privateAvatar7Property = new Property<Texture2D>();

    readonly Property<Texture2D> _privateAvatar8Property = new Property<Texture2D>();

    readonly Property<Texture2D> _privateAvatar9Property = new Property<Texture2D>();

    readonly Property<Texture2D> _privateAvatar10Property = new Property<Texture2D>();

    /// <summary>
    /// Large preview of the chosen avatar. CreateControls sets it from the stored path and
    /// AvatarClick replaces it.
    /// </summary>
    readonly Property<Texture2D> _privateMainAvatarProperty = new Property<Texture2D>();

    /// <summary>
    /// Highlighted avatar index: 1 to 10 for the built-in images, or 0 when the current avatar is a
    /// web URL.
    /// </summary>
    readonly Property<int> _privateSelectedAvatarProperty = new Property<int>();

    public Property<string> PlayerNameLabelProperty
    {
        get
        {
            return _privatePlayerNameLabelProperty;
        }
    }

    public string PlayerNameLabel
    {
        get
        {
            return PlayerNameLabelProperty.GetValue();
        }

        set
        {
            PlayerNameLabelProperty.SetValue(value);
        }
    }

    public Property<string> PlayerNameInputProperty
    {
        get
        {
            return _privatePlayerNameInputProperty;
        }
    }

    public string PlayerNameInput
    {
        get
        {
            return PlayerNameInputProperty.GetValue();
        }

        set
        {
            PlayerNameInputProperty.SetValue(value);
        }
    }

    public Property<string> SelectAvatarLabelProperty
    {
        get
        {
            return _privateSelectAvatarLabelProperty;
        }
    }

    public string SelectAvatarLabel
    {
        get
        {
            return SelectAvatarLabelProperty.GetValue();
        }

        set
        {
            SelectAvatarLabelProperty.SetValue(value);
        }
    }

    public Property<string> FacebookInfoLabelProperty
    {
        get
        {
            return _privateFacebookInfoLabelProperty;
        }
    }

    public string FacebookInfoLabel
    {
        get
        {
            return FacebookInfoLabelProperty.GetValue();
        }

        set
        {
            FacebookInfoLabelProperty.SetValue(value);
        }
    }

    public Property<string> PrizeProperty
    {
        get
        {
            return _privatePrizeProperty;
        }
    }

    public string Prize
    {
        get
        {
            return PrizeProperty.GetValue();
        }

        set
        {
            PrizeProperty.SetValue(value);
        }
    }

    public Property<string> SaveBtnLabelProperty
    {
        get
        {
            return _privateSaveBtnLabelProperty;
        }
    }

    public string SaveBtnLabel
    {
        get
        {
            return SaveBtnLabelProperty.GetValue();
        }

        set
        {
            SaveBtnLabelProperty.SetValue(value);
        }
    }

    public Property<string> DetailsBtnLabelProperty
    {
        get
        {
            return _privateDetailsBtnLabelProperty;
        }
    }

    public string DetailsBtnLabel
    {
        get
        {
            return DetailsBtnLabelProperty.GetValue();
        }

        set
        {
            DetailsBtnLabelProperty.SetValue(value);
        }
    }

    public Property<Texture2D> Avatar1Property
    {
        get
        {
            return _privateAvatar1Property;
        }
    }

    public Texture2D Avatar1
    {
        get
        {
            return Avatar1Property.GetValue();
        }

        set
        {
            Avatar1Property.SetValue(value);
        }
    }

    public Property<Texture2D> Avatar2Property
    {
        get
        {
            return _privateAvatar2Property;
        }
    }

    public Texture2D Avatar2
    {
        get
        {
            return Avatar2Property.GetValue();
        }

        set
        {
            Avatar2Property.SetValue(value);
        }
    }

    public Property<Texture2D> Avatar3Property
    {
        get
        {
            return _privateAvatar3Property;
        }
    }

    public Texture2D Avatar3
    {
        get
        {
            return Avatar3Property.GetValue();
        }

        set
        {
            Avatar3Property.SetValue(value);
        }
    }

    public Property<Texture2D> Avatar4Property
    {
        get
        {
            return _privateAvatar4Property;
        }
    }

    public Texture2D Avatar4
    {
        get
        {
            return Avatar4Property.GetValue();
        }

        set
        {
            Avatar4Property.SetValue(value);
        }
    }

    public Property<Texture2D> Avatar5Property
    {
        get
        {
            return _privateAvatar5Property;
        }
    }

    public Texture2D Avatar5
    {
        get
        {
            return Avatar5Property.GetValue();
        }

        set
        {
            Avatar5Property.SetValue(value);
        }
    }

    public Property<Texture2D> Avatar6Property
    {
        get
        {
            return _privateAvatar6Property;
        }
    }

    public Texture2D Avatar6
    {
        get
        {
            return Avatar6Property.GetValue();
        }

        set
        {
            Avatar6Property.SetValue(value);
        }
    }

    public Property<Texture2D> Avatar7Property
    {
        get
        {
            return _privateAvatar7Property;
        }
    }

    public Texture2D Avatar7
    {
        get
        {
            return Avatar7Property.GetValue();
        }

        set
        {
            Avatar7Property.SetValue(value);
        }
    }

    public Property<Texture2D> Avatar8Property
    {
        get
        {
            return _privateAvatar8Property;
        }
    }

    public Texture2D Avatar8
    {
        get
        {
            return Avatar8Property.GetValue();
        }

        set
        {
            Avatar8Property.SetValue(value);
        }
    }

    public Property<Texture2D> Avatar9Property
    {
        get
        {
            return _privateAvatar9Property;
        }
    }

    public Texture2D Avatar9
    {
        get
        {
            return Avatar9Property.GetValue();
        }

        set
        {
            Avatar9Property.SetValue(value);
        }
    }

    public Property<Texture2D> Avatar10Property
    {
        get
        {
            return _privateAvatar10Property;
        }
    }

    public Texture2D Avatar10
    {
        get
        {
            return Avatar10Property.GetValue();
        }

        set
        {
            Avatar10Property.SetValue(value);
        }
    }

    public Property<Texture2D> MainAvatarProperty
    {
        get
        {
            return _privateMainAvatarProperty;
        }
    }

    public Texture2D MainAvatar
    {
        get
        {
            return MainAvatarProperty.GetValue();
        }

        set
        {
            MainAvatarProperty.SetValue(value);
        }
    }

    public Property<int> SelectedAvatarProperty
    {
        get
        {
            return _privateSelectedAvatarProperty;
        }
    }

    public int SelectedAvatar
    {
        get
        {
            return SelectedAvatarProperty.GetValue();
        }

        set
        {
            SelectedAvatarProperty.SetValue(value);
        }
    }

    public MeetPlayerBlock()
        : base("MeetPlayer/MeetPlayer")
    {
    }

    /// <summary>
    /// Runs the checks in this order: a non-empty name, a held rename item, a held avatar item, and
    /// no pending server command. The first check that fails shows an alert, or just returns for a
    /// pending command, and nothing is sent. Both item counts are required on every save.
    /// </summary>
    public void SaveBtnClick()
    {
        // Trims both ends, then passes the text through Helper.stripMultipleSpaces. An input made
        // only of spaces trims to empty and is caught by the next check.
        string name = Helper.stripMultipleSpaces(PlayerNameInput.Trim());
        if (string.IsNullOrEmpty(name))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterNewNameOfPlayer, PanelManager.Back, Language.Common.Close, null, null, false);
            return;
        }

        if (_itemNameCount == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionMissingRequiredItem, PanelManager.Back, Language.Common.Close, null, null, false);
            return;
        }

        if (_itemAvatarCount == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionMissingRequiredItem, PanelManager.Back, Language.Common.Close, null, null, false);
            return;
        }

        // Returns with no alert while the server plugin reports a pending command, so clicks made
        // during that time do nothing.
        if (Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        // Compares with the trimmed stored name, so a name that differs only by surrounding spaces
        // is not sent again.
        if (!CoreBase.Game.User.Name.Trim().Equals(name))
        {
            CoreBase.Server.User.ChangeName(name, false);
        }

        // Sent only when AvatarClick picked a path different from the one read in CreateControls.
        // Picking the same avatar again sends nothing.
        if (!_newAvatarUrl.Equals(_oldAvatarUrl))
        {
            CoreBase.Game.UserManager.ChangeAvatar(_newAvatarUrl, false);
        }

        // Closes the dialog right after issuing the requests, without waiting for any reply.
        PanelManager.Back();
    }

    /// <summary>
    /// num arrives boxed and the casts unbox it, so it must hold an int. GetAvatarPath(num, 0)
    /// gives the resource path, which is stored for Save and also loaded as the preview.
    /// </summary>
    public void AvatarClick(object num)
    {
        _newAvatarUrl = UserManager.GetAvatarPath((int)num, 0);
        MainAvatar = Resources.Load<Texture2D>(_newAvatarUrl);
        SelectedAvatar = (int)num;
    }

    /// <summary>
    /// Detaches the name-loaded handler when the block is cleaned, so a later Facebook name event
    /// no longer reaches this block.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.FacebookManager.UserNameLoaded -= SuccessUserNameLoadedHandler;
    }

    /// <summary>
    /// Only shows an explanatory alert and changes no state.
    /// </summary>
    public void DetailsBtnClick()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.RegistrationWithFacebookConnectWillBringYouExtra1000GoldAndAllowsToUseYourNameAndIconFromSocialNetwork, PanelManager.Back, Language.Common.Close, null, null, false);
    }

    /// <summary>
    /// Shows the waiting sign and starts login. The handlers attached here hide the sign again:
    /// SuccessLoginHandler on success, UnsuccessLoginHandler on failure, and
    /// SuccessUserNameLoadedHandler once the name arrives.
    /// </summary>
    public void FacebookConnectClick()
    {
        Ngui.gui.Waiting.SignVisible = true;
        CoreBase.Game.FacebookManager.Login();
        CoreBase.Game.FacebookManager.UserNameLoaded += SuccessUserNameLoadedHandler;
        CoreBase.Game.FacebookManager.FbNotLoggedIn += UnsuccessLoginHandler;
        CoreBase.Game.FacebookManager.FbLoggedIn += SuccessLoginHandler;
    }

    /// <summary>
    /// Acts only if the SDK still reports no login. In that case it shows a generic warning, sends
    /// the error text to Bugsnag, and detaches both login handlers. If FB.IsLoggedIn is true, it
    /// only hides the waiting sign and both handlers stay attached.
    /// </summary>
    void UnsuccessLoginHandler(Facebook.Unity.ILoginResult result)
    {
        Ngui.gui.Waiting.SignVisible = false;
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            string err = result.Error;
            if (err != null && err.Length > 40) err = err.Substring(0, 40) + "\n" + err.Substring(40);
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.Warnings[100],
                PanelManager.Back,
                Language.Common.Close,
                null,
                null,
                false);

            // An empty or null error is reported as "unknown error", so Bugsnag always receives a
            // non-empty message.
            Bugsnag.Notify(new Exception(string.IsNullOrEmpty(result.Error) ? "unknown error" : result.Error));
            CoreBase.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
            CoreBase.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
        }
    }

    /// <summary>
    /// Login succeeded, so both login handlers are detached. The name-loaded handler stays attached
    /// to finish the flow.
    /// </summary>
    void SuccessLoginHandler()
    {
        CoreBase.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
        CoreBase.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
        Ngui.gui.Waiting.SignVisible = false;
    }

    /// <summary>
    /// Detaches itself, closes this dialog with Back, and opens the Facebook variant of the dialog
    /// with new panel data.
    /// </summary>
    private void SuccessUserNameLoadedHandler()
    {
        CoreBase.Game.FacebookManager.UserNameLoaded -= SuccessUserNameLoadedHandler;
        Ngui.gui.Waiting.SignVisible = false;
        PanelManager.Back();
        PanelManager.Instance.OpenPanel(typeof(MeetPlayerFBLoggedInPanel), new PanelData(), -1);
    }

    /// <summary>
    /// Item counts and labels are set first, then the user data. Both avatar fields must be
    /// assigned before SelectedAvatar is derived from _oldAvatarUrl.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        var itemData = DataHelper.GetUserItem(ItemType._15mRenameCharacter);
        // A missing item record counts as 0, which blocks Save.
        _itemNameCount = itemData != null ? itemData.Count : 0;

        var itemAvatar = DataHelper.GetUserItem(ItemType.ChangeAvatarItem);
        _itemAvatarCount = itemAvatar != null ? itemAvatar.Count : 0;

        PlayerNameLabel = Language.AcquaintanceWithPlayer_Dialog.Name;
        SelectAvatarLabel = Language.AcquaintanceWithPlayer_Dialog.Icon;
        FacebookInfoLabel = Language.AcquaintanceWithPlayer_Dialog.GetValuablePrizeAndOpportunityToUseYourPhotoInGameWithFacebookConnect;
        DetailsBtnLabel = Language.Stronghold_Dialog.Tab_Info;
        SaveBtnLabel = Language.Common.Save;
        // The reward text is "+" followed by the formatted value of the registration-bonus
        // constant from the game dictionary.
        Prize = "+" + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.Commons[CommonConstants.AddPointForRegistration].Value);

        PlayerNameInput = CoreBase.Game.User.Name;

        // Old and new start out equal, so Save sends no avatar change until AvatarClick picks a
        // different one.
        _oldAvatarUrl = _newAvatarUrl = CoreBase.Game.User.Avatar;
        // Goes through Helper.LoadUserAvatar rather than Resources.Load, because this path can be
        // a web URL, as the next line checks.
        Helper.LoadUserAvatar(_newAvatarUrl, MainAvatarProperty);
        // A path containing "http" selects 0. Any other path must contain an underscore followed
        // by an integer, or Split indexing or int.Parse throws. For example, "ava_7" splits into
        // "ava" and "7" and selects 7.
        SelectedAvatar = _oldAvatarUrl.IndexOf("http") >= 0 ? 0 : int.Parse(_oldAvatarUrl.Split('_')[1]);

        LoadAvatars();
    }

    /// <summary>
    /// Loops i from 1 to 10, finds the public property named Avatar plus i on the runtime type, and
    /// assigns it the texture loaded from GetAvatarPath(i). A property that is not found is
    /// skipped.
    /// </summary>
    private void LoadAvatars()
    {
        Type type = GetType();

        for (int i = 1; i <= 10; i++)
        {
            PropertyInfo p = type.GetProperty("Avatar" + i);
            if (p == null)
            {
                continue;
            }

            // Uses the one-argument GetAvatarPath overload, while AvatarClick calls it with (num,
            // 0).
            Texture2D texture2D = Resources.Load<Texture2D>(UserManager.GetAvatarPath(i));
            p.SetValue(this, texture2D, null);
        }
    }
}
