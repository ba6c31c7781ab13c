// Stand-in for the Google Play Games plugin for Unity: the platform entry point. It is not Google
// Play Games: it signs in one stand-in player of its own, with no network. Authenticate signs that
// player in (its server auth code is the stand-in's token), SignOut signs it out, and the steps
// reported for an achievement are kept by the stand-in while the platform lives. Nothing is bought
// or granted through it.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private const string ServerAuthCode = "stand-in-play-games-token";

        private static PlayGamesPlatform _instance;

        private bool _authenticated;
        private readonly Dictionary<string, int> _steps = new Dictionary<string, int>();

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

        /// <summary>Signs the stand-in's player in: the callback is told true.</summary>
        public void Authenticate(Action<bool> callback)
        {
            _authenticated = true;
            if (callback != null)
                callback(true);
        }

        public bool IsAuthenticated()
        {
            return _authenticated;
        }

        public void SignOut()
        {
            _authenticated = false;
        }

        /// <summary>The signed-in player's server auth code; null when no one is signed in.</summary>
        public string GetServerAuthCode()
        {
            return _authenticated ? ServerAuthCode : null;
        }

        /// <summary>
        /// Raises the player's steps of an incremental achievement to at least steps; the callback
        /// gets false, and nothing is kept, when no one is signed in.
        /// </summary>
        public void SetStepsAtLeast(string achievementId, int steps, Action<bool> callback)
        {
            int known;
            if (_authenticated && (!_steps.TryGetValue(achievementId, out known) || steps > known))
                _steps[achievementId] = steps;
            if (callback != null)
                callback(_authenticated);
        }

        /// <summary>The steps the stand-in keeps per achievement, for a reader to see.</summary>
        public IReadOnlyDictionary<string, int> AchievementSteps
        {
            get { return _steps; }
        }
    }
}
