using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows rewarded ads; the object that asked gets "RewardAd" once the ad was watched to the end.
/// </summary>
public class UnityAdsHelper : MonoBehaviour
{
    public static UnityAdsHelper Instance;

    public string placementId = "rewardedVideo";

    private GameObject objTarget;

    void Awake()
    {
        Instance = this;
    }

    public void ShowRewardedAd(GameObject _target)
    {
        if (!Advertisement.IsReady(placementId))
        {
            Debug.Log("ShowRewardedAd " + placementId + " is not ready");
            return;
        }

        objTarget = _target;
        Advertisement.Show(placementId, new ShowOptions { resultCallback = HandleShowResult });
    }

    /// <summary>
    /// A failed ad grants nothing.
    /// </summary>
    private void HandleShowResult(ShowResult _result)
    {
        Debug.Log("HandleShowResult " + _result);

        if (_result == ShowResult.Finished)
            objTarget.SendMessage("RewardAd");
    }
}
