using UnityEngine;
using TMPro;

/// <summary>
/// The lobby's exp buff badge: shown while a buff runs, with its multiplier and minutes left.
/// </summary>
public class CtrExpBuff : MonoBehaviour
{
    public GameObject objBuff;
    public TextMeshProUGUI textMultiplier;
    public TextMeshProUGUI textTime;

    public void SetData()
    {
        int _multiplier = Singleton<MgrTime>.Instance.effectExpBuff;

        objBuff.SetActive(_multiplier != 0);
        textMultiplier.text = "x" + _multiplier.ToString();
        textTime.text = ((int)(Singleton<MgrTime>.Instance.GetRemainTimeExpBuff() / 60d)).ToString() + "m";
    }
}
