using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gift box popup: lists the postbox items MgrNetwork holds, one GiftBox_Item each. It
/// registers itself with MgrNetwork, which refreshes it after a claim.
/// </summary>
public class Popup_GiftBox : MonoBehaviour
{
    public Transform listContent;
    public GameObject prefabItem;
    public GameObject objEmpty;

    /// <summary>
    /// Set while a claim waits for the backend, so only one item is claimed at a time.
    /// </summary>
    public bool bProcessUseItem;

    private List<GiftBox_Item> listItem = new List<GiftBox_Item>();

    void Awake()
    {
        Singleton<MgrNetwork>.Instance.popup_GiftBox = this;
    }

    void Start()
    {
        CheckGiftItem();
    }

    /// <summary>
    /// Rebuilds the list, so each entry's indexItem matches its place in MgrNetwork.listGiftItem.
    /// </summary>
    public void CheckGiftItem()
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            Destroy(listItem[i].gameObject);
        }
        listItem.Clear();

        List<GiftBoxData> _listGift = Singleton<MgrNetwork>.Instance.listGiftItem;
        for (int i = 0; i < _listGift.Count; i++)
        {
            GameObject _obj = (GameObject)Instantiate(prefabItem);
            _obj.transform.SetParent(listContent, false);

            GiftBox_Item _item = _obj.GetComponent<GiftBox_Item>();
            _item.SetData(this, i, _listGift[i]);
            listItem.Add(_item);
        }

        objEmpty.SetActive(_listGift.Count == 0);
        EnableRewardButton(!bProcessUseItem);
    }

    public void EnableRewardButton(bool _bEnable)
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].objRewardButton.SetActive(_bEnable);
        }
    }
}
