// Stand-in for the Facebook SDK for Unity: the session's access token. The stand-in signs in one
// stand-in player of its own: while that player is logged in, the current token carries its user id
// and token string; logged out, there is none.
namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string userId, string tokenString)
        {
            UserId = userId;
            TokenString = tokenString;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }

        public string TokenString { get; private set; }
    }
}
