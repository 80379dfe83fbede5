using UnityEngine;
using TMPro;

/// <summary>
/// A spin wheel (the free one or the premium one): a spin lands on one of its rewards and sends it
/// to the gift box, as every bought item is.
/// </summary>
public class PanelSpin : MonoBehaviour
{
    /// <summary>
    /// The wheel's slots: gift item codes and their counts, in the same order.
    /// </summary>
    public string[] itemCodes;
    public int[] itemCounts;
    public TextMeshProUGUI textResult;

    /// <summary>
    /// A bought spin leaves the store's waiting overlay up (MgrNetwork.SetProductItem), so the spin
    /// ends it.
    /// </summary>
    public void StartSpinFromPurchase()
    {
        int _index = Random.Range(0, itemCodes.Length);

        textResult.text = I2.Loc.ScriptLocalization.Get(itemCodes[_index]) + " x" + itemCounts[_index].ToString();
        Singleton<MgrNetwork>.Instance.SendGiftItem(itemCodes[_index], itemCounts[_index], 10, "스핀");
        LobbyController.instance.loadingProcess.EndLoadingProgress();
    }

    /// <summary>
    /// The free spin, which the lobby pops up on entry until it is used ("SpinFree").
    /// </summary>
    public void StartSpinFree()
    {
        PlayerPrefs2.SetBool("SpinFree", true);
        StartSpinFromPurchase();
    }
}
