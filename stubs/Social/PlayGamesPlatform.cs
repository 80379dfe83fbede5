// Stands in for the Google Play Games plugin (≤0.10 API): configuring and activating it makes Social sign-in work.
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        // No account is chosen in configuration here.
        public string AccountName { get; }

        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform _instance;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            Debug.Log("PlayGamesPlatform: initialized (account " + configuration.AccountName + ")");
        }

        public static bool DebugLogEnabled { private get; set; }

        public static PlayGamesPlatform Activate()
        {
            if (_instance == null)
            {
                _instance = new PlayGamesPlatform();
            }
            Social.platformActive = true;
            Debug.Log("PlayGamesPlatform: activated (debug log " + DebugLogEnabled + ")");
            return _instance;
        }
    }
}
