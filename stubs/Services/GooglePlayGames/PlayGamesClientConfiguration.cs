// Stands in for the Google Play Games plugin's client configuration and its builder. The sign-in
// stand-in asks for nothing, so the configuration holds nothing.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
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
