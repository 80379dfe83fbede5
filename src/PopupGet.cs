using UnityEngine;

/// <summary>
/// The package event popup: marks the starter and survivor packages as got once bought. It
/// registers itself with MgrNetwork, which refreshes it after such a purchase.
/// </summary>
public class PopupGet : MonoBehaviour
{
    public GameObject objGet_StarterPack;
    public GameObject objGet_SurvivorPack;

    void Awake()
    {
        Singleton<MgrNetwork>.Instance.popupEvent = this;
    }

    void Start()
    {
        SetData();
    }

    public void SetData()
    {
        objGet_StarterPack.SetActive(Singleton<MgrData>.Instance.stateProductId2 == 1);
        objGet_SurvivorPack.SetActive(Singleton<MgrData>.Instance.stateProductId3 == 1);
    }
}
