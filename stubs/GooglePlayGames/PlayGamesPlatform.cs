// Stand-in for the Google Play Games plugin for Unity: the platform entry point. Google sign-in
// is not to be had here: authenticating always reports failure.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance;

        public static bool DebugLogEnabled { get; set; }

        /// <summary>The platform made by InitializeInstance (or on first use).</summary>
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new PlayGamesPlatform();
                return _instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            _instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        /// <summary>Sign-in never succeeds: the callback is told false.</summary>
        public void Authenticate(Action<bool> callback)
        {
            if (callback != null)
                callback(false);
        }

        /// <summary>No one is ever signed in.</summary>
        public bool IsAuthenticated()
        {
            return false;
        }

        public void SignOut()
        {
        }

        /// <summary>Without a signed-in player there is no server auth code.</summary>
        public string GetServerAuthCode()
        {
            return null;
        }
    }
}
