using UnityEngine;
using TMPro;

/// <summary>
/// The friends panel: shows the player's nickname and the UUID friends send gifts to.
/// </summary>
public class PanelFriends : MonoBehaviour
{
    public TextMeshProUGUI textNickname;
    public TextMeshProUGUI textUUID;

    /// <summary>
    /// LobbyController.CheckWifi_Friends leaves the waiting overlay up for this panel; it ends once
    /// the panel is filled.
    /// </summary>
    public void SetData()
    {
        textNickname.text = Singleton<MgrNetwork>.Instance.strNickname;
        textUUID.text = Singleton<MgrNetwork>.Instance.UUID;

        LobbyController.instance.loadingProcess.EndLoadingProgress();
    }
}
