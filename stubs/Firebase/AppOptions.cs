// Stand-in for the Firebase SDK for Unity: the options an app is created with. The client sets
// none, so the app id is unset.
namespace Firebase
{
    public class AppOptions
    {
        public string AppId { get; set; }
    }
}
