using UnityEngine;

// Empty on purpose: the game only declares a field of this type (LobbyController.tapjoyOverwall) and never uses it.
public class PlacementExample : MonoBehaviour
{
}
