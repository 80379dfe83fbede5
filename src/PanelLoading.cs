/*
 * Shows and hides a full-screen loading panel behind a black overlay. Each transition fades the
 * overlay to black in 0.3 s, switches the panel, then fades the overlay back out. isAnim blocks
 * overlapping transitions, and an off request made during the on transition is replayed when it
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using I2.Loc;

public class PanelLoading : MonoBehaviour
{
    public Image blackdim;
    public TextMeshProUGUI textLoading;
    public TextMeshProUGUI textInfo;

    public Image loadingImage;
    public Slider loadingBar;

    public GameObject loadingPanel;

    private string loadingText;
    private bool isAnim = false;
    // A LoadingOff that comes while LoadingOn's fade is running; it runs once that fade ends.
    private bool isOffQueued = false;
    private void Awake()
    {
    }
    public void LoadingOn()
    {
        // isAnim drops an on request that comes in while a fade is still running.
        if(isAnim)
        {
            return;
        }
        isAnim = true;
        isOffQueued = false;

        LoadingImageChange();

        blackdim.DOFade(1f, 0.3f).OnComplete(() => {
            loadingPanel.SetActive(true);
            loadingBar.value = 0.03f;
            textLoading.DOKill();
            textLoading.DOFade(1f, 0.15f);
            blackdim.DOFade(0f, 0.3f);
            isAnim = false;
            if (isOffQueued)
            {
                LoadingOff();
            }
        });
    }

    void LoadingImageChange()
    {
        // Random.Range with int bounds excludes the upper one, so index runs from 0 to 14. For
        // example, 7 loads the sprite "_LoadingImage/loading7" and the term "Loading_7".
        int index = Random.Range(0, 15);

        loadingImage.sprite = Resources.Load<Sprite>(string.Format("{0}{1}", "_LoadingImage/loading", index));
        textInfo.GetComponent<Localize>().SetTerm("Loading_" + index.ToString());
    }

    public void LoadingOff()
    {
        Debug.Log("LoadingOff");
        isOffQueued = isAnim;
        if (isAnim)
        {
            return;
        }
        isAnim = true;

        // Stops any overlay fade still running from an earlier transition, so it cannot fight the
        // new fade to black.
        blackdim.DOKill();
        blackdim.DOFade(1f, 0.3f).OnComplete(() => {
            isAnim = false;
            loadingBar.value = 0.03f;
            textLoading.DOFade(0f, 0f);
            loadingPanel.SetActive(false);
            blackdim.DOFade(0f, 0.3f);
            textLoading.text = "Loading...0%";
        });
    }

    public void LoadingDone()
    {
        // Pulses the text alpha forever (-1 loops); LoadingOn kills this tween with DOKill before
        // its own fade.
        textLoading.DOFade(1f, 0.7f).SetLoops(-1, LoopType.Yoyo);
    }
}
