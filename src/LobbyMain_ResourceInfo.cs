/*
 * Copies six counts from the World singleton into their text fields, one to one, each time SetData
 * is called; nothing here updates the texts between calls.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// The lobby's resource bar: caps, serum, materials, parts, barbed wire and fuel on hand.
/// </summary>
public class LobbyMain_ResourceInfo : MonoBehaviour
{
    public TextMeshProUGUI textCap;
    public TextMeshProUGUI textSerum;
    public TextMeshProUGUI textWood;
    public TextMeshProUGUI textParts;
    public TextMeshProUGUI textFence;
    public TextMeshProUGUI textFuel;

    /// <summary>
    /// Each text is set in turn, so an unwired field stops the call there and leaves the later
    /// texts unchanged.
    /// </summary>
    public void SetData()
    {
        textCap.text = Singleton<World>.Instance.countCap.ToString();
        textSerum.text = Singleton<World>.Instance.countSerum.ToString();
        textWood.text = Singleton<World>.Instance.countWood.ToString();
        textParts.text = Singleton<World>.Instance.countParts.ToString();
        textFence.text = Singleton<World>.Instance.countFence.ToString();
        textFuel.text = Singleton<World>.Instance.countFuel.ToString();
    }
}
