// Stands in for Unity's social sign-in (UnityEngine.Social.localUser) as made active by the Google Play Games platform.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        string userName { get; }
        string id { get; }
        bool underage { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser _localUser = new LocalUser();

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return _localUser; }
        }

        // Set by PlayGamesPlatform.Activate; until then sign-in fails.
        internal static bool platformActive;

        // Signs in as the local player named by UNITY_PLAYER_NAME / UNITY_PLAYER_ID (defaults "Player" / "local-player").
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public string userName { get; private set; }
            public string id { get; private set; }
            public bool underage { get; }

            public LocalUser()
            {
                userName = string.Empty;
                id = string.Empty;
            }

            public void Authenticate(Action<bool> callback)
            {
                Engine.Invoke(() =>
                {
                    if (platformActive)
                    {
                        userName = Environment.GetEnvironmentVariable("UNITY_PLAYER_NAME") ?? "Player";
                        id = Environment.GetEnvironmentVariable("UNITY_PLAYER_ID") ?? "local-player";
                    }
                    Debug.Log("Social: sign-in " + (platformActive ? "as " + userName + " (" + id + ")" : "failed: no platform active"));
                    callback(platformActive);
                });
            }
        }
    }
}
