using UnityEngine;
using TMPro;

/// <summary>
/// The lobby's reinforced bullet badge: the reinforced bullets on hand.
/// </summary>
public class CtrBulletBuff : MonoBehaviour
{
    public TextMeshProUGUI textBullet;

    public void SetData()
    {
        textBullet.text = Singleton<World>.Instance.countBullet.ToString();
    }
}
