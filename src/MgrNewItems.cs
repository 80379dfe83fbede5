using UnityEngine;

/// <summary>
/// The lobby's "new" markers: on the hidden menu and, inside it, on the gift box (gifts waiting)
/// and on the save setting (no cloud save made yet); and on the building upgrade (materials or
/// barbed wire on hand).
/// </summary>
public class MgrNewItems : MonoBehaviour
{
    public static MgrNewItems Instance;

    public GameObject objHidden_Menu;
    public GameObject objHidden_GiftBox;
    public GameObject objHidden_Setting_Save;
    public GameObject objUpgradeBuilding;

    /// <summary>
    /// Set when a gift was just sent, so the marker shows before the gift list is fetched again.
    /// </summary>
    public bool bForceGiftBox;

    void Awake()
    {
        Instance = this;
    }

    public void Check_HiddenMenu()
    {
        objHidden_Setting_Save.SetActive(!PlayerPrefs2.GetBool("bSaveData"));
        Check_Hidden_GiftBox();
        Check_UpgradeBuilding();
    }

    public void Check_Hidden_GiftBox()
    {
        objHidden_GiftBox.SetActive(bForceGiftBox || Singleton<MgrNetwork>.Instance.listGiftItem.Count > 0);
        objHidden_Menu.SetActive(objHidden_GiftBox.activeSelf || objHidden_Setting_Save.activeSelf);
    }

    public void ForceGiftBox()
    {
        bForceGiftBox = true;
        Check_Hidden_GiftBox();
    }

    public void Check_UpgradeBuilding()
    {
        objUpgradeBuilding.SetActive(Singleton<World>.Instance.countWood > 0 || Singleton<World>.Instance.countFence > 0);
    }
}
