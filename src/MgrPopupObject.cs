using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the lobby's open popups: the panels opened from the lobby and the last cloned popup.
/// </summary>
public class MgrPopupObject : MonoBehaviour
{
    public static MgrPopupObject Instance;

    public List<GameObject> objPopups = new List<GameObject>();
    public GameObject objPopupClone;

    void Awake()
    {
        Instance = this;
    }
}
