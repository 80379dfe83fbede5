using System.Collections;
using UnityEngine;

/// <summary>
/// The StartScene controller, the game's start: it makes the managers and the store, loads every
/// save, and goes to the lobby once the service has answered, unless the service asks for an
/// update (objUpdateCheck) or is blocked.
/// </summary>
public class CtrTitle : MonoBehaviour
{
    public static CtrTitle instance;

    public GameObject objUpdateCheck;

    /// <summary>
    /// Seconds of real time to wait for the service; with no answer by then the game goes on.
    /// </summary>
    public float timeLimitService = 10f;

    /// <summary>
    /// Everything here runs before MgrNetwork's Start, which sends the service request and signs in
    /// with the loaded group name.
    /// </summary>
    void Awake()
    {
        instance = this;

        MonoBehaviour[] _managers = new MonoBehaviour[]
        {
            Singleton<World>.Instance, Singleton<MgrData>.Instance, Singleton<MgrMission>.Instance,
            Singleton<MgrTutorial>.Instance, Singleton<MgrTime>.Instance, Singleton<MgrSkill>.Instance,
            Singleton<SoundManager>.Instance, Singleton<GameManager>.Instance, Singleton<MgrNetwork>.Instance
        };
        Debug.Log("CtrTitle managers " + _managers.Length);

        if (InAppPurchaser.Instance == null)
        {
            GameObject _objPurchaser = new GameObject("InAppPurchaser");
            _objPurchaser.AddComponent<InAppPurchaser>();
            DontDestroyOnLoad(_objPurchaser);
        }

        Singleton<MgrTutorial>.Instance.bStart = true;
        LoadAllData();
    }

    /// <summary>
    /// The same loads as a cloud load (MgrNetwork.LoadDelegate), from PlayerPrefs. World.LoadData
    /// makes a new save (World.InitSaveData) when no "jsonString" is stored.
    /// </summary>
    private void LoadAllData()
    {
        Singleton<World>.Instance.LoadData();
        Singleton<MgrData>.Instance.LoadData_InAppPurchase();
        Singleton<MgrData>.Instance.LoadData_Map();
        Singleton<MgrMission>.Instance.InitMissionInfo();
        Singleton<MgrMission>.Instance.LoadData_Mission();
        Singleton<MgrTutorial>.Instance.LoadData_Tutorial();
        Singleton<MgrData>.Instance.LoadData_Friend();
        Singleton<World>.Instance.InitData();
        Singleton<MgrTime>.Instance.InitData();
    }

    IEnumerator Start()
    {
        float _time = 0f;
        while (!IsServiceAnswered() && _time < timeLimitService)
        {
            yield return null;
            _time += Time.unscaledDeltaTime;
        }

        ServiceInfoData _serviceInfo = Singleton<MgrNetwork>.Instance.serviceInfo;
        if (_serviceInfo.bForceUpdate)
        {
            objUpdateCheck.SetActive(true);
        }
        else if (_serviceInfo.bBlockService)
        {
            Debug.Log("CtrTitle: the service is blocked");
        }
        else
        {
            Singleton<World>.Instance.LoadScene("Lobby Main");
        }
    }

    /// <summary>
    /// MgrNetwork keeps no flag for the answer, so it is seen by what an "ok" answer sets: the update
    /// or block flag, an ad network, cross promotion or a banner.
    /// </summary>
    private bool IsServiceAnswered()
    {
        ServiceInfoData _serviceInfo = Singleton<MgrNetwork>.Instance.serviceInfo;

        return _serviceInfo.bForceUpdate || _serviceInfo.bBlockService || _serviceInfo.bEnableAds_01
            || _serviceInfo.bEnableAds_02 || _serviceInfo.bEnableAds_03 || _serviceInfo.bCrossProm
            || Singleton<MgrNetwork>.Instance.listBanner.Count > 0;
    }
}
