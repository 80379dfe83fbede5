using UnityEngine;

/// <summary>
/// The arcade season reward: its claim button while the reward is ready, and the received mark
/// once it is claimed.
/// </summary>
public class PanelArcadeLobby_RewardInfo_Season : MonoBehaviour
{
    public static PanelArcadeLobby_RewardInfo_Season Instance;

    public GameObject objButtonReceive;
    public GameObject objComplete;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ShowState();
    }

    public void RecieveReward_Season()
    {
        Singleton<World>.Instance.arcadeInfo.stateReceiveSeasonReward = 2;
        ShowState();
    }

    /// <summary>
    /// The state is 0 none, 1 ready, 2 complete, as the arcade init answer gives it.
    /// </summary>
    private void ShowState()
    {
        int _state = Singleton<World>.Instance.arcadeInfo.stateReceiveSeasonReward;

        objButtonReceive.SetActive(_state == 1);
        objComplete.SetActive(_state == 2);
    }
}
