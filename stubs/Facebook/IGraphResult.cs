// Stand-in for the Facebook SDK for Unity: the result of a Graph API request.
namespace Facebook.Unity
{
    public interface IGraphResult : IResult
    {
    }
}
