/*
 * Forwards game milestone events from the server's Mat channel to two analytics services, Adjust
 * and Firebase Analytics, and reads device identifiers through Unity's Android JNI bridge. One
 * component, kept across scene loads, prepares both services in Awake and Start, and InitListeners
 * later hooks StatsEventHandler to the server event. Each incoming MatId is matched to an enum
 * case, which picks an Adjust token and a Firebase event name. Both send methods return without
 * sending until their service's flag is set. The advertising id is fetched at Awake and fetched
 * again on demand while it is still empty.
 */
using System;
using com.adjust.sdk;
using UnityEngine;
using SimpleJson;
using FirebaseAnalytics = Firebase.Analytics.FirebaseAnalytics;
using Firebase;
using Ionic.Zlib;
using System.IO;

public class BackofficeTracker : MonoBehaviour
{
    /// <summary>
    /// Members are implicit ordinals from 0 (Undefined=0, BecomDepositor=1 …
    /// SecondSignInOnRegDay=11), and StatsEventHandler compares them with the server's integer
    /// MatId, so inserting or reordering members changes which server id maps to which event.
    /// </summary>
    private enum MATEventTypes
    {
        Undefined,
        BecomDepositor,
        Reaches5Level,
        Day1Retention,
        Day7Retention,
        JoinOrCreateAlliance,
        Reaches10Level,
        FacebookLogin,
        TutorialComplete,
        RegistrationComplete,
        Depositor,
        SecondSignInOnRegDay,
    }

    private const string ACTION_BECOME_DEPOSITOR = "become_depositor";
    private const string ACTION_REACH_5TH_LEVEL = "reaches_fifth_level";
    private const string ACTION_REACH_10TH_LEVEL = "reaches_tenth_level";
    private const string ACTION_DAY_1_RETENTION = "day_1_retention";
    private const string ACTION_DAY_7_RETENTION = "day_7_retention";
    private const string ACTION_JOIN_CREATE_ALLIANCE = "join_or_create_alliance";
    private const string ACTION_FACEBOOK_LOGIN = "facebook_login";
    private const string ACTION_TUTORIAL_COMPLETE = "complete_tutorial";
    private const string ACTION_REGISTRATION_COMPLETE = "registration_tutorial";
    private const string ACTION_DEPOSITOR = "depositor";
    private const string ACTION_SECOND_SIGN_IN_ON_REG_DAY = "Second_sign_in_on_reg_day";

    /// <summary>
    /// Set by Awake; a later instance overwrites it.
    /// </summary>
    public static BackofficeTracker instance = null;

    /// <summary>
    /// _firebaseInited becomes true only after FirebaseApp.Create returns without throwing; the
    /// send methods check these flags and return early while they are false.
    /// </summary>
    private bool _firebaseInited;
    private bool _adjustInited;

    private Firebase.FirebaseApp app = null;

    private string _advetisingId = string.Empty;

    public string AdvertisingId
    {
        // Retries the JNI lookup on every read while the cached id is empty, so a lookup that
        // failed at Awake is attempted again, with a fresh JNI call each time.
        get
        {
            if (_advetisingId.Length == 0)
            {
                InitAdId();
            }
            return _advetisingId;
        }
    }

    /// <summary>
    /// Awake runs before Start, so the Adjust flag and the advertising id are set before Firebase
    /// setup begins; DontDestroyOnLoad keeps this object, and so the singleton, alive across scene
    /// changes.
    /// </summary>
    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(instance.gameObject);

        InitAdId();

        InitAdjust();
    }

    private void Start()
    {
        try
        {
            // Builds default AppOptions and creates the Firebase app from them; if any step
            // throws, _firebaseInited stays false and FirebaseTrackEvent returns early from then
            // on.
            var options = new AppOptions();
            Debug.Log(String.Format("Created the AppOptions, with appID: {0}", options.AppId));
            app = FirebaseApp.Create(options);
            Debug.Log("Analytics initialized");
            _firebaseInited = true;
        }
        catch (Exception ex)
        {
            CoreBase.LogWarning("Could not init Adjust");
        }

    }

    /// <summary>
    /// Needs CoreBase.Server.Mat to exist; each call adds one more subscription, so calling it
    /// twice sends every milestone twice.
    /// </summary>
    public void InitListeners()
    {
        CoreBase.Server.Mat.MatEvent += StatsEventHandler;
    }

    private void InitAdjust()
    {
        try
        {
            _adjustInited = true;
            CoreBase.Log("Adjust inited succesfuly");
        }
        catch (Exception ex)
        {
            CoreBase.LogWarning("Could not init Adjust");
        }
    }

    /// <summary>
    /// The update type is ignored; only data.MatId picks the event, and ids matching no case,
    /// including 0 (Undefined), are dropped without logging.
    /// </summary>
    private void StatsEventHandler(UpdateTypes type, Data.MatData data)
    {
        switch (data.MatId)
        {
            case (int)MATEventTypes.BecomDepositor:
                // Key is the user id followed by the action name, e.g. user id 42 gives
                // "42become_depositor"; it stores the VersionValue the event was last sent for, so
                // the event goes out at most once per user and version value on this device.
                string key = CoreBase.Game.User.Id + ACTION_BECOME_DEPOSITOR;
                string lastEventTime = PlayerPrefs.GetString(key, string.Empty);
                string curTime = CoreBase.Params.VersionValue;
                if (lastEventTime != curTime)
                {
                    AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.BecomDepositor));
                    FirebaseTrackEvent(ACTION_BECOME_DEPOSITOR);
                    // Written even when a service flag was false and its send did nothing, so such
                    // a skipped event is not sent again for the same value.
                    PlayerPrefs.SetString(key, curTime);
                }
                break;
            case (int)MATEventTypes.Reaches5Level:
                AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.Reaches5Level));
                FirebaseTrackEvent(ACTION_REACH_5TH_LEVEL);
                break;
            case (int)MATEventTypes.Reaches10Level:
                AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.Reaches10Level));
                FirebaseTrackEvent(ACTION_REACH_10TH_LEVEL);
                break;
            case (int)MATEventTypes.Day1Retention:
                AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.Day1Retention));
                FirebaseTrackEvent(ACTION_DAY_1_RETENTION);
                break;
            case (int)MATEventTypes.Day7Retention:
                AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.Day7Retention));
                FirebaseTrackEvent(ACTION_DAY_7_RETENTION);
                break;
            case (int)MATEventTypes.JoinOrCreateAlliance:
                AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.JoinOrCreateAlliance));
                FirebaseTrackEvent(ACTION_JOIN_CREATE_ALLIANCE);
                break;
            case (int)MATEventTypes.FacebookLogin:
                AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.FacebookLogin));
                FirebaseTrackEvent(ACTION_FACEBOOK_LOGIN);
                break;
            case (int)MATEventTypes.TutorialComplete:
                AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.TutorialComplete));
                FirebaseTrackEvent(ACTION_TUTORIAL_COMPLETE);
                break;
            case (int)MATEventTypes.RegistrationComplete:
                // Only this event carries a parameter: the login id is attached under "id" to both
                // the Adjust callback and the Firebase event.
                AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.RegistrationComplete), "id", CoreBase.Params.LoginId);
                FirebaseTrackEvent(ACTION_REGISTRATION_COMPLETE, "id", CoreBase.Params.LoginId);
                break;
            case (int)MATEventTypes.Depositor:
                AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.Depositor));
                FirebaseTrackEvent(ACTION_DEPOSITOR);
                break;
            case (int)MATEventTypes.SecondSignInOnRegDay:
                AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.SecondSignInOnRegDay));
                FirebaseTrackEvent(ACTION_SECOND_SIGN_IN_ON_REG_DAY);
                break;
        }
    }

    /// <summary>
    /// A callback parameter is added only when both key and value are non-empty, so passing just
    /// one of them sends the bare event.
    /// </summary>
    public void AdjustTrackEvent(string name, string key = "", string value = "")
    {
        if (!_adjustInited) return;
        var evt = new AdjustEvent(name);

        if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
        {
            evt.addCallbackParameter(key, value);
        }

        com.adjust.sdk.Adjust.trackEvent(evt);
        CoreBase.Log("Adjust track event " + name);
    }

    public void FirebaseTrackEvent(string name, string key = "", string value = "")
    {
        if (!_firebaseInited) return;
        // Uses the name/parameter/value overload only when both strings are non-empty; otherwise
        // logs the event with no parameters.
        if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
        {
            FirebaseAnalytics.LogEvent(name, key, value);
        }
        else
        {
            FirebaseAnalytics.LogEvent(name);
        }

        CoreBase.Log("Firebase track event " + name);
    }

    /// <summary>
    /// Maps each event type to its Adjust token; Undefined, or any value without a case, returns
    /// string.Empty.
    /// </summary>
    private string GetThroneAdjustEventToken(MATEventTypes type)
    {
        string ret = string.Empty;

        switch (type)
        {
            case MATEventTypes.BecomDepositor:
                ret = "ADJUST_TOKEN_BECOME_DEPOSITOR";
                break;

            case MATEventTypes.Day1Retention:
                ret = "ADJUST_TOKEN_DAY_1_RETENTION";
                break;

            case MATEventTypes.Day7Retention:
                ret = "ADJUST_TOKEN_DAY_7_RETENTION";
                break;

            case MATEventTypes.Reaches5Level:
                ret = "ADJUST_TOKEN_REACH_5TH_LEVEL";
                break;

            case MATEventTypes.Reaches10Level:
                ret = "ADJUST_TOKEN_REACH_10TH_LEVEL";
                break;

            case MATEventTypes.JoinOrCreateAlliance:
                ret = "ADJUST_TOKEN_JOIN_CREATE_ALLIANCE";
                break;

            case MATEventTypes.FacebookLogin:
                ret = "ADJUST_TOKEN_FACEBOOK_LOGIN";
                break;

            case MATEventTypes.TutorialComplete:
                ret = "ADJUST_TOKEN_TUTORIAL_COMPLETE";
                break;

            case MATEventTypes.RegistrationComplete:
                ret = "ADJUST_TOKEN_REGISTRATION_COMPLETE";
                break;

            case MATEventTypes.Depositor:
                ret = "ADJUST_TOKEN_DEPOSITOR";
                break;

            case MATEventTypes.SecondSignInOnRegDay:
                ret = "ADJUST_TOKEN_SECOND_SIGN_IN_ON_REG_DAY";
                break;
        }
        return ret;
    }

    private string GetAdjustEventToken(MATEventTypes type)
    {
        return GetThroneAdjustEventToken(type);
    }


    private void InitAdId()
    {
        _advetisingId = GetGAID();
    }

    /// <summary>
    /// Asks Google Play services' AdvertisingIdClient for the advertising info of the current Unity
    /// activity and returns its id; any exception along the JNI chain is logged and gives an empty
    /// string, which makes AdvertisingId retry on its next read.
    /// </summary>
    private string GetGAID()
    {
        string id = string.Empty;
        try
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
            AndroidJavaObject adInfo = client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);
            id = adInfo.Call<string>("getId");
        }
        catch (Exception ex)
        {
            Debug.LogError("Could not get GAID: " + ex);
            return string.Empty;
        }
        return id;
    }


    /// <summary>
    /// Reads Settings.Secure "android_id" through the application context's content resolver;
    /// failures are logged and return an empty string.
    /// </summary>
    private string GetAID()
    {
        string id = string.Empty;
        try
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass secure = new AndroidJavaClass("android/provider/Settings$Secure");
            id = secure.CallStatic<string>("getString", currentActivity.Call<AndroidJavaObject>("getApplicationContext").Call<AndroidJavaObject>("getContentResolver"), "android_id");
        }
        catch (Exception exc)
        {
            Debug.LogError("Could not get AID");
            return string.Empty;
        }
        return id;
    }


    private string GetIFA()
    {
        string id = string.Empty;
        return id;
    }

    /// <summary>
    /// Collects the names of the accounts of the given type from Android's AccountManager, joins
    /// them with commas, wraps the result in square brackets and parses it with SimpleJson.
    /// </summary>
    public static JSONNode GetAndroidAccounts(string bundleString)
    {
        string accounts = string.Empty;

        try
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject ctx = currentActivity.Call<AndroidJavaObject>("getApplication");
            AndroidJavaClass accMan = new AndroidJavaClass("android.accounts.AccountManager");
            AndroidJavaObject am = accMan.CallStatic<AndroidJavaObject>("get", ctx);

            AndroidJavaObject accs = am.Call<AndroidJavaObject>("getAccountsByType", bundleString);
            // Converts the returned Java Account[] into managed wrappers so each one's public name
            // field can be read.
            AndroidJavaObject[] accObjs = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(accs.GetRawObject());
            string[] accNames = new string[accObjs.Length];
            for (int i = 0; i < accObjs.Length; i++)
            {
                accNames[i] = accObjs[i].Get<string>("name");
            }
            accounts = string.Join(",", accNames);
        }
        catch (Exception ex)
        {
            // Any failure leaves accounts empty, so the parsed text is "[]".
            Debug.LogWarning("!!!!!!!!!!!!!!!!!!!! " + ex.Message);
        }


        return SimpleJson.JSON.Parse("[" + accounts + "]");
    }
}
