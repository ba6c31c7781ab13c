// Stand-in for the Firebase SDK for Unity: the app object. Nothing connects to Firebase here.
namespace Firebase
{
    public class FirebaseApp
    {
        public AppOptions Options { get; private set; }

        public static FirebaseApp Create(AppOptions options)
        {
            return new FirebaseApp { Options = options };
        }
    }
}
