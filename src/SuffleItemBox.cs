using UnityEngine;
using TMPro;

/// <summary>
/// One reward box of a search result. It holds an item until it is clicked; a click while the
/// result still allows boxes opens it, grants the item and counts the box.
/// </summary>
public class SuffleItemBox : MonoBehaviour
{
    public PanelSearchVictory panelVictory;
    public GameObject objItem;
    public TextMeshProUGUI textItem;

    private int itemId;
    private int count;
    private bool bOpen;

    public void SettingItem(int _itemId, string _label, int _count)
    {
        itemId = _itemId;
        count = _count;
        bOpen = false;

        textItem.text = _label;
        objItem.SetActive(false);
    }

    public void ClickItem()
    {
        if (bOpen || panelVictory.CheckItemCount())
            return;

        bOpen = true;
        objItem.SetActive(true);
        GetItem();
        panelVictory.ClickBox();
    }

    /// <summary>
    /// The item ids of the reward tables: 102 food, 103 water, 104 materials, 106 parts, 107 serum.
    /// </summary>
    private void GetItem()
    {
        if (itemId == 102)
            Singleton<World>.Instance.AddFood(count);
        else if (itemId == 103)
            Singleton<World>.Instance.AddWater(count);
        else if (itemId == 104)
            Singleton<World>.Instance.countWood += count;
        else if (itemId == 106)
            Singleton<World>.Instance.countParts += count;
        else if (itemId == 107)
            Singleton<World>.Instance.countSerum += count;
        else
            Debug.Log("SuffleItemBox: no counter for item " + itemId);
    }
}
