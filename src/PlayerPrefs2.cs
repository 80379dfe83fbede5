using UnityEngine;

/// <summary>
/// Bool preferences stored as int 1 or 0; an unset key reads false.
/// </summary>
public static class PlayerPrefs2
{
    public static bool GetBool(string _key)
    {
        return PlayerPrefs.GetInt(_key, 0) == 1;
    }

    public static void SetBool(string _key, bool _value)
    {
        PlayerPrefs.SetInt(_key, _value ? 1 : 0);
    }
}
