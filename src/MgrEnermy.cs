using UnityEngine;

/// <summary>
/// The play scene's enemy manager; countEnermyKill holds the kills of the running search.
/// </summary>
public class MgrEnermy : MonoBehaviour
{
    public static MgrEnermy Instance;

    public int countEnermyKill;

    void Awake()
    {
        Instance = this;
    }
}
