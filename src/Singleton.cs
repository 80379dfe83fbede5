using UnityEngine;

/// <summary>
/// A manager reached through Instance: the live one is found, or a GameObject named after the type
/// is made for it, and it is kept across scene loads. Nothing here relies on Awake, because
/// managers such as MgrNetwork declare their own.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is found or made again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();

                if (_instance == null)
                {
                    GameObject _obj = new GameObject(typeof(T).Name);
                    _instance = _obj.AddComponent<T>();
                }

                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }
}
