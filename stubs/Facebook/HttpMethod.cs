// Stand-in for the Facebook SDK for Unity: the HTTP method of a Graph API request.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
    }
}
