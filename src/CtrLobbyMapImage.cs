using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's background picture of the current map: one sprite per map area (map ids below
/// 200, below 300, and the rest), as the reward tables split them.
/// </summary>
public class CtrLobbyMapImage : MonoBehaviour
{
    public static CtrLobbyMapImage Instance;

    public Image imgMap;
    public Sprite[] spriteMaps;

    void Awake()
    {
        Instance = this;
    }

    public void SetData()
    {
        int _mapID = Singleton<World>.Instance.mapID;

        if (_mapID < 200)
            imgMap.sprite = spriteMaps[0];
        else if (_mapID < 300)
            imgMap.sprite = spriteMaps[1];
        else
            imgMap.sprite = spriteMaps[2];
    }
}
