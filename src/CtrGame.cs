using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play scene's controller: its pause menu, its timer and the fade image.
/// </summary>
public class CtrGame : MonoBehaviour
{
    public static CtrGame Instance;

    public bool bClickButton;
    public GameObject objPause;
    public CtrGameTimer timer;
    public Image imgFadeInOut;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Opens the pause menu and stops game time, or closes it and lets time run again.
    /// </summary>
    public void ClickPause()
    {
        bool _bPause = !objPause.activeSelf;

        objPause.SetActive(_bPause);
        Time.timeScale = _bPause ? 0 : 1;
    }
}
