using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Shows the current survivor in the lobby: the character's skin picture and name.
/// </summary>
public class CtrPlayerUI : MonoBehaviour
{
    public Image imgSkin;
    public TextMeshProUGUI textName;

    /// <summary>
    /// A character's id is its row in the character table; skins are loaded from "Skins/<skin>".
    /// </summary>
    public void SetPlaySkin(int _playerID)
    {
        Google2u.characterRow _row = Google2u.character.Instance.Rows[_playerID];

        imgSkin.sprite = Resources.Load<Sprite>("Skins/" + _row._skin);
        textName.text = _row._name;
    }
}
