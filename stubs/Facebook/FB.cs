// Stand-in for the Facebook SDK for Unity: the FB entry point. It is not Facebook: it signs in one
// stand-in player of its own, with no network. Init initializes it; a login logs that player in
// with the stand-in's access token (its user id and token string); LogOut logs out. The Graph
// request "/me" answers with the logged-in player's id and name; without a login a request fails.
// Nothing is bought or granted through it.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        private const string UserId = "100000000000001";
        private const string TokenString = "stand-in-facebook-token";
        private const string UserName = "Stand-in Player";

        private static bool _initialized;

        public static bool IsInitialized
        {
            get { return _initialized; }
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            _initialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        /// <summary>Logs the stand-in's player in; the callback gets a result without error.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken(UserId, TokenString);
            if (callback != null)
                callback(new Result(null, "{\"user_id\":\"" + UserId + "\",\"access_token\":\"" + TokenString + "\"}"));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>"/me" gives the logged-in player's id and name; anything else, or no login, the error.</summary>
        public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
        {
            var result = IsLoggedIn && query == "/me"
                ? new Result(null, "{\"id\":\"" + UserId + "\",\"name\":\"" + UserName + "\"}")
                : new Result("Facebook stand-in: no answer to " + query + (IsLoggedIn ? "" : " without a login"), string.Empty);
            if (callback != null)
                callback(result);
        }
    }
}
