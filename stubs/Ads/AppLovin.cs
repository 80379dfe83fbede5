// Stands in for the legacy AppLovin SDK plugin: remembers what it was told and logs it.
using UnityEngine;

public class AppLovin
{
    static bool _initialized;
    static bool _rewardedLoaded;
    static string _rewardedUsername;

    public static void InitializeSdk()
    {
        _initialized = true;
        Debug.Log("AppLovin: SDK initialized");
    }

    public static void LoadRewardedInterstitial()
    {
        _rewardedLoaded = _initialized;
        Debug.Log("AppLovin: rewarded interstitial " + (_rewardedLoaded ? "loaded" : "not loaded (SDK not initialized)"));
    }

    public static void SetRewardedVideoUsername(string username)
    {
        _rewardedUsername = username;
        Debug.Log("AppLovin: rewarded video user " + _rewardedUsername);
    }
}
