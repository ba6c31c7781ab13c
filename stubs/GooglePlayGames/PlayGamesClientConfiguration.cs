// Stand-in for the Google Play Games plugin for Unity: the client configuration and its builder.
// The client asks for no options, so the configuration holds none.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
