using UnityEngine;
using TMPro;

/// <summary>
/// The lobby store: its tab pages, and the in-app products with their prices (tab 3 is the
/// bullet store).
/// </summary>
public class PanelStore : MonoBehaviour
{
    public GameObject[] objTabs;
    /// <summary>
    /// One price text per product, in the order of productIds.
    /// </summary>
    public TextMeshProUGUI[] textPrices;

    private static readonly string[] productIds = new string[]
    {
        InAppPurchaser.productId1, InAppPurchaser.productId2, InAppPurchaser.productId3, InAppPurchaser.productId5,
        InAppPurchaser.productId6, InAppPurchaser.productId7, InAppPurchaser.productId8, InAppPurchaser.productId9,
        InAppPurchaser.productId10, InAppPurchaser.productId11, InAppPurchaser.productId12, InAppPurchaser.productId13,
        InAppPurchaser.productId14, InAppPurchaser.productId15, InAppPurchaser.productId16, InAppPurchaser.productId17,
        InAppPurchaser.productId18, InAppPurchaser.productId19, InAppPurchaser.productId20
    };

    /// <summary>
    /// The prices are refreshed on every opening, since the store may have answered while the
    /// lobby was not loaded.
    /// </summary>
    public void OpenStore(int _tab)
    {
        for (int i = 0; i < objTabs.Length; i++)
        {
            objTabs[i].SetActive(i == _tab);
        }

        ResetInAppData();
    }

    public void ResetInAppData()
    {
        for (int i = 0; i < productIds.Length; i++)
        {
            textPrices[i].text = InAppPurchaser.Instance.GetProduct_PriceString(productIds[i]);
        }
    }

    /// <summary>
    /// A product button: _index is the product's place in productIds.
    /// </summary>
    public void ClickProduct(int _index)
    {
        Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");
        InAppPurchaser.Instance.BuyProductID(productIds[_index]);
    }
}
