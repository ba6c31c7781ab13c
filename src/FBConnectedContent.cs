/*
 * Content of the Facebook connect panel while logged in. CreateControls fills the unlink label and
 * status texts, plus the Facebook name and avatar if the SDK still reports a login.
 * ConnectBtnClick unlinks. When IsSameLoginId is set, it logs out at once and starts ReopenWindow,
 * which polls every second until the SDK reports a logout and then reopens a fresh FBConnectPanel.
 * Otherwise it first asks for confirmation, and the Yes action closes the alerts and logs out
 * without reopening the panel.
 */
using System.Collections;

using EZData;

using Facebook.Unity;

using UnityEngine;

public class FBConnectedContent : DynamicControl
{
    private static System.Action adt;
    private readonly Property<Vector3> _privateConnectBtnPositionProperty = new Property<Vector3>();
    private readonly Property<string> _privateConnectBtnLabelProperty = new Property<string>();
    private readonly Property<string> _privateConnectedTextProperty = new Property<string>();
    private readonly Property<string> _privateFBInfoProperty = new Property<string>();
    private readonly Property<string> _privateFBNameProperty = new Property<string>();
    private readonly Property<Texture2D> _privateAvatarFbProperty = new Property<Texture2D>();
    public FBConnectedContent()
        : base("FBConnect/FbConnected")
    {
        // Children of this control are laid out vertically.
        _layoutType = LayoutType.Vertical;
    }

    public Property<Vector3> ConnectBtnPositionProperty { get { return this._privateConnectBtnPositionProperty; } }
    public Vector3 ConnectBtnPosition
    {
        get
        {
            return ConnectBtnPositionProperty.GetValue();
        }
        set
        {
            ConnectBtnPositionProperty.SetValue(value);
        }
    }

    public Property<string> ConnectBtnLabelProperty { get { return this._privateConnectBtnLabelProperty; } }
    public string ConnectBtnLabel
    {
        get
        {
            return ConnectBtnLabelProperty.GetValue();
        }
        set
        {
            ConnectBtnLabelProperty.SetValue(value);
        }
    }

    public Property<string> ConnectedTextProperty { get { return this._privateConnectedTextProperty; } }
    public string ConnectedText
    {
        get
        {
            return ConnectedTextProperty.GetValue();
        }
        set
        {
            ConnectedTextProperty.SetValue(value);
        }
    }

    public Property<string> FBInfoProperty { get { return this._privateFBInfoProperty; } }
    public string FBInfo
    {
        get
        {
            return FBInfoProperty.GetValue();
        }
        set
        {
            FBInfoProperty.SetValue(value);
        }
    }

    public Property<string> FBNameProperty { get { return this._privateFBNameProperty; } }
    public string FBName
    {
        get
        {
            return FBNameProperty.GetValue();
        }
        set
        {
            FBNameProperty.SetValue(value);
        }
    }

    public Property<Texture2D> AvatarFbProperty { get { return this._privateAvatarFbProperty; } }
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

    public void ConnectBtnClick()
    {
        if (CoreBase.Params.IsSameLoginId)
        {
            CoreBase.Game.FacebookManager.Logout(false);
            // Started on CoreBase.Game, so the coroutine is tied to that object's lifetime rather
            // than this control's.
            CoreBase.Game.StartCoroutine(ReopenWindow());
        }
        else
        {
            // Here the logout needs confirmation first; No only goes back and leaves the login
            // unchanged.
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.IfYouDisconnectFBConnectOptionApplicationAccountRegisteredOnThisDeviceWillBeActivatedContinueDisablingOption,
                 () =>
                 {
                     PanelManager.CloseAlerts();
                     CoreBase.Game.FacebookManager.Logout(false);
                 },
                Language.Common.Yes,
                  PanelManager.Back,
                Language.Common.Noo
            );
        }
    }

   private IEnumerator ReopenWindow()
   {
        // Rechecks once per second; the panel is reopened only after FB.IsLoggedIn turns false.
        while (FB.IsLoggedIn)
        {
            yield return new WaitForSeconds(1f);
        }

        // The current panel is closed before FBConnectPanel reopens, and the new panel then
        // chooses the not-connected content.
        PanelManager.Back();
        PanelManager.Instance.OpenPanel(typeof(FBConnectPanel));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        ConnectBtnLabel = Language.Common.Unlink;
        ConnectedText = Language.FB_Connect_Dialog.ServiceLinked;

        FBInfo = Language.FB_Connect_Dialog.ActivatedFollowingFacebookAccount;
        // Name and avatar are filled only while the SDK reports a login; otherwise FBName stays
        // unset.
        if (FB.IsLoggedIn)
        {
            Helper.LoadUserAvatar(CoreBase.Game.FacebookManager.UserAvatarURL, AvatarFbProperty);
            FBName = CoreBase.Game.FacebookManager.UserName;
        }
    }
}
