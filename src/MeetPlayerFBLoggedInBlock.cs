/*
 * Backs the version of the name-and-avatar dialog shown after a Facebook login. It adds the
 * Facebook name and photo as choices beside the ten built-in avatars. CreateControls takes the
 * rename and avatar-change item counts, fills the labels, and, when the SDK reports a login,
 * copies the Facebook name and loads the Facebook photo into its own texture. CopyBtnClick puts
 * the Facebook name into the input, FbAvatarClick makes the Facebook photo URL the pending avatar
 * with index 11, and AvatarClick picks a built-in one. SaveBtnClick applies the same checks and
 * change-only requests as MeetPlayerBlock, then goes back.
 */
using System;
using System.Reflection;
using Data;
using EZData;
using Facebook.Unity;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using ItemType = Braredex.Vikings.Server.API.Dictionary.ItemType;

internal class MeetPlayerFBLoggedInBlock : DynamicControl
{
    /// <summary>
    /// Pending avatar. It starts as the user's current avatar, then becomes a built-in resource
    /// path from AvatarClick or the Facebook photo URL from FbAvatarClick.
    /// </summary>
    private string _newAvatarUrl;

    /// <summary>
    /// Avatar at build time. Save sends a change only when _newAvatarUrl differs from it.
    /// </summary>
    private string _oldAvatarUrl;

    /// <summary>
    /// Snapshot of the rename item count, or 0 when the user has no record of it. Save refuses
    /// while it is 0.
    /// </summary>
    private int _itemNameCount;

    /// <summary>
    /// Snapshot of the avatar-change item count. Save refuses while it is 0, even when only the
    /// name changed.
    /// </summary>
    private int _itemAvatarCount;

    readonly Property<string> _privatePlayerNameLabelProperty = new Property<string>();

    readonly Property<string> _privatePlayerNameInputProperty = new Property<string>();

    readonly Property<string> _privateSelectAvatarLabelProperty = new Property<string>();

    readonly Property<string> _privateSaveBtnLabelProperty = new Property<string>();

    /// <summary>
    /// Built-in thumbnail slots. LoadAvatars finds them by the exact names Avatar1 to Avatar10.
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

    readonly Property<Texture2D> _privateMainAvatarProperty = new Property<Texture2D>();

    /// <summary>
    /// Facebook photo texture. It stays null until Helper.LoadUserAvatar fills it, and
    /// FbAvatarClick ignores clicks while it is null.
    /// </summary>
    readonly Property<Texture2D> _privateAvatarFbProperty = new Property<Texture2D>();

    readonly Property<string> _privateCopyBtnLabelProperty = new Property<string>();

    readonly Property<string> _privateFacebookInfoLabelProperty = new Property<string>();

    readonly Property<string> _privateFbAvaTextProperty = new Property<string>();

    readonly Property<string> _privatePlayerFBNameLabelProperty = new Property<string>();

    /// <summary>
    /// Facebook user name, set in CreateControls only when logged in. CopyBtnClick copies it into
    /// PlayerNameInput.
    /// </summary>
    readonly Property<string> _privatePlayerFBNameProperty = new Property<string>();

    /// <summary>
    /// 1 to 10 for built-in avatars, and 11 for the Facebook photo or for any current avatar that
    /// is a web URL.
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

    public Property<Texture2D> AvatarFbProperty
    {
        get
        {
            return _privateAvatarFbProperty;
        }
    }

    public Texture2D AvatarFb
    {
        get
        {
            return AvatarFbProperty.GetValue();
        }

        set
        {
            AvatarFbProperty.SetValue(value);
        }
    }

    public Property<string> CopyBtnLabelProperty
    {
        get
        {
            return _privateCopyBtnLabelProperty;
        }
    }

    public string CopyBtnLabel
    {
        get
        {
            return CopyBtnLabelProperty.GetValue();
        }

        set
        {
            CopyBtnLabelProperty.SetValue(value);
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

    public Property<string> FbAvaTextProperty
    {
        get
        {
            return _privateFbAvaTextProperty;
        }
    }

    public string FbAvaText
    {
        get
        {
            return FbAvaTextProperty.GetValue();
        }

        set
        {
            FbAvaTextProperty.SetValue(value);
        }
    }

    public Property<string> PlayerFBNameLabelProperty
    {
        get
        {
            return _privatePlayerFBNameLabelProperty;
        }
    }

    public string PlayerFBNameLabel
    {
        get
        {
            return PlayerFBNameLabelProperty.GetValue();
        }

        set
        {
            PlayerFBNameLabelProperty.SetValue(value);
        }
    }

    public Property<string> PlayerFBNameProperty
    {
        get
        {
            return _privatePlayerFBNameProperty;
        }
    }

    public string PlayerFBName
    {
        get
        {
            return PlayerFBNameProperty.GetValue();
        }

        set
        {
            PlayerFBNameProperty.SetValue(value);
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

    public MeetPlayerFBLoggedInBlock()
        : base("MeetPlayer/MeetPlayerWithFacebok")
    {
    }

    /// <summary>
    /// Uses the same order as MeetPlayerBlock.SaveBtnClick. It alerts on an empty name or a missing
    /// item, returns silently while a command is pending, and sends name and avatar changes only
    /// when they differ.
    /// </summary>
    public void SaveBtnClick()
    {
        // Trims, then passes the text through Helper.stripMultipleSpaces. A name copied from
        // Facebook goes through the same step.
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

        if (Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        if (!CoreBase.Game.User.Name.Trim().Equals(name))
        {
            CoreBase.Server.User.ChangeName(name, false);
        }

        // After FbAvatarClick the pending value is a web URL. It differs from a built-in old path
        // such as "ava_3", so ChangeAvatar receives that URL.
        if (!_newAvatarUrl.Equals(_oldAvatarUrl))
        {
            CoreBase.Game.UserManager.ChangeAvatar(_newAvatarUrl, false);
        }

        // Closes the dialog as soon as the requests are issued.
        PanelManager.Back();
    }

    /// <summary>
    /// Unboxes num as int. The preview comes from Resources, so the path must name a bundled
    /// texture.
    /// </summary>
    public void AvatarClick(object num)
    {
        _newAvatarUrl = UserManager.GetAvatarPath((int)num, 0);
        MainAvatar = Resources.Load<Texture2D>(_newAvatarUrl);
        SelectedAvatar = (int)num;
    }

    /// <summary>
    /// Does nothing unless the SDK reports a login and the Facebook texture has loaded. The preview
    /// is reloaded from the manager's URL rather than copied from AvatarFb.
    /// </summary>
    public void FbAvatarClick()
    {
        if (FB.IsLoggedIn && AvatarFb != null)
        {
            Helper.LoadUserAvatar(CoreBase.Game.FacebookManager.UserAvatarURL, MainAvatarProperty);
            _newAvatarUrl = CoreBase.Game.FacebookManager.UserAvatarURL;
            // 11 lies past the ten built-in slots and marks the Facebook photo as selected.
            SelectedAvatar = 11;
        }
    }

    /// <summary>
    /// Replaces whatever was typed. Save still trims and normalizes the copied name.
    /// </summary>
    public void CopyBtnClick()
    {
        PlayerNameInput = PlayerFBName;
    }

    /// <summary>
    /// Reloads the Facebook photo texture from the manager's current avatar URL.
    /// </summary>
    private void UserAvatarLoadedHandler()
    {
        Helper.LoadUserAvatar(CoreBase.Game.FacebookManager.UserAvatarURL, AvatarFbProperty);
    }

    /// <summary>
    /// Item counts and labels are set first. Both avatar fields are then assigned before
    /// SelectedAvatar is derived, and the Facebook photo loads last.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        var itemData = DataHelper.GetUserItem(ItemType._15mRenameCharacter);
        _itemNameCount = itemData != null ? itemData.Count : 0;

        var itemAvatar = DataHelper.GetUserItem(ItemType.ChangeAvatarItem);
        _itemAvatarCount = itemAvatar != null ? itemAvatar.Count : 0;

        PlayerNameLabel = Language.AcquaintanceWithPlayer_Dialog.Name;
        SelectAvatarLabel = Language.AcquaintanceWithPlayer_Dialog.Icon;
        FacebookInfoLabel = Language.AcquaintanceWithPlayer_Dialog.YouSuccessfullyLoggedInFacebookAndActivatedFacebookConnectOpportunities;
        FbAvaText = Language.AcquaintanceWithPlayer_Dialog.PhotoFromFacebook;
        PlayerFBNameLabel = Language.AcquaintanceWithPlayer_Dialog.NameOnFacebook;
        CopyBtnLabel = Language.Common.Copy;
        SaveBtnLabel = Language.Common.Save;

        PlayerNameInput = CoreBase.Game.User.Name;

        // Read only while logged in. Otherwise PlayerFBName keeps its default value.
        if (FB.IsLoggedIn)
        {
            PlayerFBName = CoreBase.Game.FacebookManager.UserName;
        }

        _oldAvatarUrl = _newAvatarUrl = CoreBase.Game.User.Avatar;
        Helper.LoadUserAvatar(_newAvatarUrl, MainAvatarProperty);

        // A web-URL avatar selects 11 here, where MeetPlayerBlock uses 0. Other paths must contain
        // an underscore and an integer segment; for example, "ava_4" gives 4.
        SelectedAvatar = _oldAvatarUrl.IndexOf("http") >= 0 ? 11 : int.Parse(_oldAvatarUrl.Split('_')[1]);

        LoadAvatars();
        // When the SDK reports no login, AvatarFb stays null, which keeps FbAvatarClick inert.
        if (FB.IsLoggedIn)
        {
            Helper.LoadUserAvatar(CoreBase.Game.FacebookManager.UserAvatarURL, AvatarFbProperty);
        }
    }

    /// <summary>
    /// Fills Avatar1 to Avatar10 by reflection on the runtime type, with GetAvatarPath(i) for i
    /// from 1 to 10. A property name that is not found is skipped silently.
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

            Texture2D texture2D = Resources.Load<Texture2D>(UserManager.GetAvatarPath(i));
            p.SetValue(this, texture2D, null);
        }
    }
}
