// Stand-in for the Facebook SDK for Unity: the result the stand-in hands to a callback, with its
// error text (null when the call succeeded) and its reply as text.
namespace Facebook.Unity
{
    internal class Result : ILoginResult, IGraphResult
    {
        public Result(string error, string rawResult)
        {
            Error = error;
            RawResult = rawResult;
        }

        public string Error { get; private set; }

        public string RawResult { get; private set; }
    }
}
