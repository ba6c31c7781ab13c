// Stand-in for the Facebook SDK for Unity: the result the stand-in hands to every callback, a
// failure with its error text and no reply.
namespace Facebook.Unity
{
    internal class FailedResult : ILoginResult, IGraphResult
    {
        public FailedResult(string error)
        {
            Error = error;
            RawResult = string.Empty;
        }

        public string Error { get; private set; }

        public string RawResult { get; private set; }
    }
}
