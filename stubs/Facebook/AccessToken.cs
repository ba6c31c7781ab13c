// Stand-in for the Facebook SDK for Unity: the session's access token. No login ever succeeds
// here, so there is never a current token.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken
        {
            get { return null; }
        }

        public string UserId { get; private set; }

        public string TokenString { get; private set; }
    }
}
