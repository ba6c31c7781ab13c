// Stand-in for the Facebook SDK for Unity: what every SDK callback hands back.
namespace Facebook.Unity
{
    public interface IResult
    {
        /// <summary>The error text; null or empty when the call succeeded.</summary>
        string Error { get; }

        /// <summary>The reply as it came, as text.</summary>
        string RawResult { get; }
    }
}
