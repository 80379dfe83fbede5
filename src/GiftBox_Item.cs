using UnityEngine;
using TMPro;

/// <summary>
/// One entry of the gift box popup; its reward button claims the item through MgrNetwork.
/// </summary>
public class GiftBox_Item : MonoBehaviour
{
    public TextMeshProUGUI textItem;
    public TextMeshProUGUI textMessage;
    public GameObject objRewardButton;

    /// <summary>
    /// The entry's place in MgrNetwork.listGiftItem, which MgrNetwork.GetGiftItem removes on a claim.
    /// </summary>
    public int indexItem;

    private Popup_GiftBox popup;
    private string uid;

    public void SetData(Popup_GiftBox _popup, int _index, GiftBoxData _data)
    {
        popup = _popup;
        indexItem = _index;
        uid = _data.uid;

        textItem.text = I2.Loc.ScriptLocalization.Get(_data.item_code) + " x" + _data.item_count.ToString();
        textMessage.text = _data.message;
    }

    /// <summary>
    /// MgrNetwork drops a claim while it waits for another answer, so none is started then.
    /// </summary>
    public void ClickReward()
    {
        if (popup.bProcessUseItem || Singleton<MgrNetwork>.Instance.bReceiveData)
            return;

        popup.bProcessUseItem = true;
        popup.EnableRewardButton(false);
        Singleton<MgrNetwork>.Instance.UseGiftItem(uid, gameObject);
    }
}
