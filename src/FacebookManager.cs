/*
 * Wraps the Facebook Unity SDK: it initializes the SDK, logs in with read permissions, loads the
 * "/me" profile, logs out and builds the avatar URL. Init leads to FacebookInitHandler, and Login
 * leads to FacebookLoginHandler; when a session exists, both request "/me". UserInfoCallback then
 * stores FullUserName and raises UserNameLoaded and FbLoggedIn. A 400-style error instead logs out
 * and shows an alert, while other profile errors restart the login dialog. The _isFirstLoad flag
 * makes the first Init call on an already-initialized SDK a no-op.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine;

public class FacebookManager
{
    public const int SecondsInDay = 86400;

    public const int SecondsInHour = 3600;

    public event EmptyHandler FbLoggedIn;

    public event ParameterHandler<ILoginResult> FbNotLoggedIn;

    public event EmptyHandler FbConnected;

    public event EmptyHandler FbNotConnected;

    public event EmptyHandler FbInitialized;

    public event EmptyHandler UserNameLoaded;

    public event EmptyHandler UserAvatarLoaded;

    /// <summary>
    /// Unix epoch; DateTime subtraction ignores Kind, so no time zone conversion happens
    /// (1970-01-02 gives 86400).
    /// </summary>
    private static readonly DateTime _unixStartDate = new DateTime(1970, 1, 1);

    public string FullUserName { get; set; } = string.Empty;

    public string UserName
    {
        // Truncates to at most 20 characters; FullUserName is empty until a successful "/me" call
        // sets it.
        get { return FullUserName.Length > 20 ? FullUserName.Substring(0, 20) : FullUserName; }
    }

    public string UserAvatarURL
    {
        get
        {
            // Prefers the live token's user id, falling back to the stored FacebookUID; e.g. id
            // 123 yields ".../123/picture/...", no id yields an empty string.
            string uid = FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : string.Empty;
            if (string.IsNullOrEmpty(uid))
                uid = CoreBase.Params.FacebookUID;

            return string.IsNullOrEmpty(uid) ? string.Empty : string.Format("https://graph.facebook.com/{0}/picture/?width=168&height=168", uid);
        }
    }

    public void Init()
    {
        CoreBase.Log("-----------------FB.IsInitialized = {0}", FB.IsInitialized);
        // With the SDK already initialized, the first call only clears _isFirstLoad and raises
        // nothing; later calls rerun the init handler to refresh "/me" and raise FbInitialized.
        if (FB.IsInitialized)
        {
            if (_isFirstLoad)
            {
                _isFirstLoad = false;
                return;
            }

            FacebookInitHandler();
            return;
        }

        FB.Init(FacebookInitHandler, FacebookHideUnityHandler);
    }

    public void Login()
    {
        // Before initialization the call does nothing and raises no event.
        if (!FB.IsInitialized)
            return;

        if (!FB.IsLoggedIn)
        {
            FacebookLogin();
        }
        else
        {
            CoreBase.Log("Facebook login else if FB.IsLoggedIn(==true) = " + FB.IsLoggedIn);
            // Already logged in, so the dialog is skipped and the profile is fetched directly,
            // ending in UserInfoCallback.
            FB.API("/me", HttpMethod.GET, UserInfoCallback);
        }
    }

    public static long DateTimeToUnixTime(DateTime dateTime)
    {
        // The cast drops fractional seconds, truncating toward zero.
        return (long)(dateTime - _unixStartDate).TotalSeconds;
    }

    public void Logout(bool onlyLogout = false)
    {
        if (FB.IsLoggedIn)
            FB.LogOut();

        // Here only the SDK session ends; otherwise the base login id is restored, the profile
        // saved and the game restarted.
        if (CoreBase.Params.IsSameLoginId || onlyLogout)
            return;

        CoreBase.Params.LoginId = CoreBase.Params.BaseLoginId;
        CoreBase.Game.SaveProfile();
        CoreBase.Instance.BeginGame();
    }

    /// <summary>
    /// Use or doesn't use Fb-avatar for viking
    /// </summary>
    /// <param name="value">true - use Fb-avatar; false - use inner avatar</param>
    public void useFBAvatar(bool value)
    {
        CoreBase.Game.User.UseFbAvatar = value;

        // Stores the choice locally, then sends it to the server with the current token's user id.
        CoreBase.Server.Facebook.UseFBAvatar(AccessToken.CurrentAccessToken.UserId, value);
    }

    private bool _isUserIgnoredLoginError = false;
    private bool _isFirstLoad = true;

    private void FacebookInitHandler()
    {
        CoreBase.Log("Facebook inited: is initialized {0}, is logged in {1}", FB.IsInitialized, FB.IsLoggedIn);

        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            FB.API("/me", HttpMethod.GET, UserInfoCallback);
        }

        // Raised right after the "/me" request is issued, not after it completes.
        if (FB.IsInitialized && FbInitialized != null)
            FbInitialized();
    }

    private void FacebookLogin()
    {
        FB.LogInWithReadPermissions(new[] {"email", "user_about_me", "user_birthday", "user_friends", "user_hometown", "user_location"}, FacebookLoginHandler);
    }

    private void FacebookHideUnityHandler(bool isUnityShown)
    {
        CoreBase.Log("Facebook hide unity: {0}", isUnityShown);
    }

    private void FacebookLoginHandler(ILoginResult result)
    {
        CoreBase.Log("Facebook login: result.text={0}, result.text={1}, isLoggedIn={2}", result.RawResult, result.Error, FB.IsLoggedIn);

        if (!FB.IsLoggedIn)
        {
            // Listeners receive the raw result to inspect the error or cancellation.
            if (FbNotLoggedIn != null)
                FbNotLoggedIn(result);
            return;
        }

        // A session exists but an error was reported, so this returns with no event and no profile
        // request.
        if (!string.IsNullOrEmpty(result.Error))
            return;

        CoreBase.Log("FB.AccessToken received for user {0}", AccessToken.CurrentAccessToken.UserId);

        if (FB.IsLoggedIn)
        {
            FB.API("/me", HttpMethod.GET, UserInfoCallback);
        }
    }

    private void UserInfoCallback(IGraphResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            CoreBase.Log("Facebook: fetching user info error. Relogin started. Error: {0}", result.Error);

            // Matches by substring: "400 Bad Request" passes either test; Logout is called with
            // onlyLogout false, so it may restart the game.
            if ((result.Error.Contains("400") || result.Error.IndexOf("Bad Request", StringComparison.OrdinalIgnoreCase) != -1))
            {
                CoreBase.Log("Error 400 LOGOUT now");
                CoreBase.Game.SocialManager.Facebook.Logout();

                PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData
                {
                    Caption = Language.Message.Attention,
                    Text = Language.Message.YouHaveRestrictedAccessFacebook,
                    HideYesButton = true,
                    NoAction = PanelManager.Back,
                    NoText = Language.Common.Close,
                    ShowCloseXButton = true
                });
            }
            else
            {
                FacebookLogin();
            }
        }
        else
        {
            // A result that does not parse to an object skips the name update, but both events
            // still fire.
            var data = Json.Deserialize(result.RawResult) as IDictionary;
            if (data != null)
            {
                CoreBase.Log("birthday = {0}, email = {1}, gender = {2}, name = {3}", data["birthday"], data["email"], data["gender"], data["name"]);
                // The non-generic IDictionary indexer reads a missing key as null, so a missing
                // name gives an empty string.
                FullUserName = data["name"] != null ? data["name"] as string : string.Empty;
            }

            if (UserNameLoaded != null)
                UserNameLoaded();

            if (FbLoggedIn != null)
                FbLoggedIn();
        }
    }
}
