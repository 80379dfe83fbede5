using UnityEngine;

// Empty on purpose: the game only declares a field of this type (LobbyController.ctrPlayer) and never sets or reads it.
public class PanelPlayer : MonoBehaviour
{
}
