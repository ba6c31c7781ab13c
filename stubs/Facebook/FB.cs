// Stand-in for the Facebook SDK for Unity: the FB entry point. Facebook sign-in is not to be had
// here, so the SDK never initializes and never logs in; each request calls back with a failure.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        private const string NotAvailable = "Facebook is not available in this build";

        public static bool IsInitialized
        {
            get { return false; }
        }

        public static bool IsLoggedIn
        {
            get { return false; }
        }

        /// <summary>Init completes at once and leaves the SDK uninitialized.</summary>
        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            if (onInitComplete != null)
                onInitComplete();
        }

        /// <summary>A login always fails: the callback gets a result carrying the error.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            if (callback != null)
                callback(new FailedResult(NotAvailable));
        }

        public static void LogOut()
        {
        }

        /// <summary>Without a session no Graph request can be sent; the callback gets the error.</summary>
        public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
        {
            if (callback != null)
                callback(new FailedResult(NotAvailable));
        }
    }
}
