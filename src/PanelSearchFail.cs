/*
 * Drives the result panel shown when a run ends, in one of two modes chosen by bFailMode:
 * infection failure, where the survivor can be healed, or time-out, where the game is frozen and
 * the timer can be extended. InitData credits the run's exp, sets up that mode's sounds and texts,
 * and uses a saved cooldown to decide whether to offer a random gift. Network-dependent buttons
 * store a code in _indexWifi and call CheckWifi. After the connection check, CheckWifi_Success
 * reads that code to start a purchase or a rewarded ad. RewardAd then grants the heal, the extra
 * time or the gift, depending on bSendGiftItem and bFailMode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Networking;
using I2.Loc;

// 특정오류나 실패시 나타나는 공통 스크립트.
public class PanelSearchFail : MonoBehaviour
{
    public GameObject objFailMode;
    public GameObject objTimeOutMode;
    public TextMeshProUGUI textExp;

    public TextMeshProUGUI textCountBullet_TimeOut;
    public TextMeshProUGUI textCountSerum;
    public Text textSerumPrice;
    /// <summary>
    /// Set in CheckWifi_Success before an ad is shown, so RewardAd knows whether the reward is the
    /// gift (true) or the heal or time bonus (false).
    /// </summary>
    bool bSendGiftItem;

    public LoadingProgress loading;

    // Gift
    public GameObject objRewardInfoGift;
    public Image imgGiftItem;
    public Sprite[] spriteGifts;
    public TextMeshProUGUI textGiftItemName;

    /// <summary>
    /// Gift rolled by SetGiftItem, 0 to 5; it picks the sprite, the label and the reward
    /// GetGiftItem grants, so all three must stay in the same order.
    /// </summary>
    int indexGiftItem;

    int exp;
    /// <summary>
    /// Must be set before Start runs InitData; ClickHome and RewardAd also branch on it.
    /// </summary>
    public bool bFailMode = true;

    public bool isRewardInfoGift;
    /// <summary>
    /// Holds the moment the next gift becomes available, not when the last one started;
    /// StartTimeGift puts it seven minutes ahead.
    /// </summary>
    public DateTime startTime_gift;

    /// <summary>
    /// Action code read by CheckWifi_Success: 1 buys the vaccine product, 2 and 3 show a heal or
    /// time ad, 4 shows the gift ad, and any other value does nothing.
    /// </summary>
    private int _indexWifi = 0;

    void Start()
    {
        InitData();
    }

    // AddExp, 
    public void InitData()
    {	
		if(Singleton<World>.Instance.battleType == BattleMode_Type.StageMode)
		{
			// In stage mode the kill count is copied from MgrData before exp is computed below.
			Singleton<World>.Instance.countEnermyKill = Singleton<MgrData>.Instance.stageMode_KillCount;
		}

        exp = Singleton<World>.Instance.GetAddExp();
        // Each call adds exp to World.exp again; Start calls InitData once.
        Singleton<World>.Instance.exp += exp;

        if (bFailMode)
        {
            Singleton<SoundManager>.Instance.PlayBGM("bgm_play_explore_over");
			Singleton<SoundManager>.Instance.PlayEffect("play_explore_sfx_result_infection");
            Singleton<SoundManager>.Instance.PlayEffect("btn_warning_");

            objFailMode.SetActive(true);
            objTimeOutMode.SetActive(false);
            this.textExp.text = exp.ToString();

            // Marks the survivor as infected; ClickHeal02 only spends a serum while this is
            // nonzero, and healing resets it to 0.
            Singleton<World>.Instance.currentPlayerInfo.stateSerum = 1;

            textCountSerum.text = ScriptLocalization.Get("보유") + " " + Singleton<World>.Instance.countSerum.ToString();
            textSerumPrice.text = InAppPurchaser.Instance.GetProduct_PriceString("vaccine_10_tier1");
        }
        else
        {
            Singleton<SoundManager>.Instance.PauseBGM();
            Singleton<SoundManager>.Instance.PauseSubBGM();
            Singleton<SoundManager>.Instance.PlayEffect("play_explore_sfx_result_timeover");
            Singleton<SoundManager>.Instance.PlayEffect("btn_warning_timeover_infection");

            // Freezes scaled time while the time-out panel is up; ClickTime02, RewardAd and
            // ClickHome set it back to 1.
            Time.timeScale = 0;
            objFailMode.SetActive(false);
            objTimeOutMode.SetActive(true);

            CtrGame.Instance.bClickButton = true;
            CtrGame.Instance.objPause.SetActive(false);

            this.textExp.text = exp.ToString();
            textCountBullet_TimeOut.text = ScriptLocalization.Get("보유") + " " + Singleton<World>.Instance.countBullet.ToString();
        }

        #region Gift
        long tempTime = 0;

        string sTimeGift = PlayerPrefs.GetString("startTime_gift", "empty");
        if (!sTimeGift.Equals("empty"))
        {
            // The string was written by StartTimeGift from ToBinary, so FromBinary restores the
            // same DateTime; a non-numeric value makes Convert.ToInt64 throw.
            tempTime = Convert.ToInt64(sTimeGift);
            startTime_gift = DateTime.FromBinary(tempTime);

            // A positive difference means the cooldown is still running; for example, a stored
            // time two minutes ahead gives remainTime 120 and keeps the gift hidden.
            TimeSpan timeSpan = startTime_gift.Subtract(DateTime.Now);
            double remainTime = timeSpan.TotalSeconds;
            if (remainTime <= 0)
            {
                isRewardInfoGift = true;
                // Offering the gift restarts the seven-minute wait at once, whether or not the
                // player claims it.
                StartTimeGift();
            }
        }
        else
        {
            // With nothing saved yet, the gift is offered immediately.
            isRewardInfoGift = true;
            StartTimeGift();
        }

        objRewardInfoGift.SetActive(isRewardInfoGift);

        if (isRewardInfoGift)
        {
            SetGiftItem();
        }
        #endregion

    }

    // AddTime
    public void StartTimeGift()
    {
        // Saves now plus seven minutes in PlayerPrefs; InitData compares that against the clock
        // the next time the panel opens.
        startTime_gift = DateTime.Now.AddMinutes(7);
        PlayerPrefs.SetString("startTime_gift", startTime_gift.ToBinary().ToString());
    }

    public void ClickHome()
    {
        Debug.Log("ClickHome");
        if (!bFailMode)
        {
            // Only time-out mode froze time, so only it restores the scale and reports MgrEnermy's
            // kill count to World.
            Time.timeScale = 1;
            Singleton<World>.Instance.SetKillEnermy(MgrEnermy.Instance.countEnermyKill);
        }

        Singleton<World>.Instance.IncreaseSurvialDay();
        Singleton<World>.Instance.LoadScene("Lobby Main", true);
    }

    public void ClickHeal01()
    {
        Singleton<SoundManager>.Instance.PlayEffect("sfx_swap");

        
        // Code 3 shows a rewarded ad that heals in fail mode and adds time in time-out mode, the
        // same handling as code 2 from ClickTime01.
        _indexWifi = 3;
        CheckWifi(this.gameObject);
    }

    public void ClickHeal02()
    {
        // Spends one serum only if the survivor is still infected; with serum but no infection,
        // nothing is spent.
        if (Singleton<World>.Instance.countSerum > 0)
        {
            if (Singleton<World>.Instance.currentPlayerInfo.stateSerum != 0)
            {
                Singleton<SoundManager>.Instance.PlayEffect("sfx_swap");

                Singleton<World>.Instance.countSerum--;
                Singleton<World>.Instance.groupInfo.AddCountUseSerum();

                Singleton<World>.Instance.currentPlayerInfo.stateSerum = 0;

                Singleton<GameManager>.Instance.BottomToast(ScriptLocalization.Get("생존자가 치료되었습니다."));
                textCountSerum.text = ScriptLocalization.Get("보유") + " " + Singleton<World>.Instance.countSerum.ToString();
            }
        }
        else
        {
            Singleton<SoundManager>.Instance.PlayEffect("common_sfx_tooltip_warning");
            Singleton<GameManager>.Instance.MiddleToast(ScriptLocalization.Get("백신이 부족합니다."), false);
        }
        // Whether a serum was spent or the warning was shown, the day advances and the lobby
        // loads.
        Singleton<World>.Instance.IncreaseSurvialDay();
        Singleton<World>.Instance.LoadScene("Lobby Main", true);
    }

    public void ClickHeal03()
    {
        // Code 1 buys the vaccine product whose price InitData displays.
        _indexWifi = 1;
        CheckWifi(this.gameObject);
    }

    public void ClickTime01()
    {
        _indexWifi = 2;
        CheckWifi(this.gameObject);
    }

    public void ClickTime02()
    {
        // Trades 10 bullets for 60 more seconds; for example, 25 bullets leave 15 and play
        // resumes, while 9 only shows the warning and keeps the panel open.
        if (Singleton<World>.Instance.countBullet >= 10)
        {
            CtrGame.Instance.bClickButton = false;

            Singleton<SoundManager>.Instance.ResumeBGM();
            Singleton<SoundManager>.Instance.ResumeSubBGM();

            Singleton<World>.Instance.countBullet -= 10;
            CtrGame.Instance.timer.AddTime(60);
            Time.timeScale = 1;

            Destroy(gameObject);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlayEffect("common_sfx_tooltip_warning");
            Singleton<GameManager>.Instance.MiddleToast(ScriptLocalization.Get("강화 총알이 부족합니다."), false);
        }
    }

    public void RewardAd()
    {
        // Closes the loading overlay that CheckWifi_Success opened before showing the ad.
        loading.EndLoadingProgress();
        
        Debug.Log("RewardAd");

        if (!bSendGiftItem)
        {
            if (bFailMode)
            {
                // Fail-mode ad reward cures the survivor for free, then returns to the lobby the
                // same way ClickHome does.
                Singleton<World>.Instance.currentPlayerInfo.stateSerum = 0;
                Singleton<GameManager>.Instance.BottomToast(ScriptLocalization.Get("생존자가 치료되었습니다."));

                Singleton<World>.Instance.IncreaseSurvialDay();
                Singleton<World>.Instance.LoadScene("Lobby Main", true);
            }
            else
            {
                Singleton<SoundManager>.Instance.ResumeBGM();
                Singleton<SoundManager>.Instance.ResumeSubBGM();

                CtrGame.Instance.imgFadeInOut.gameObject.SetActive(false);
                // Time-out ad reward gives 30 seconds, half of what ClickTime02 gives for 10
                // bullets.
                CtrGame.Instance.timer.AddTime(30);
                Time.timeScale = 1;
                
                CtrGame.Instance.ClickPause();
                Destroy(gameObject);
            }
        }
        else
        {
            // Grants the rolled item and hides the gift offer so it can't be claimed again from
            // this panel.
            GetGiftItem();
            objRewardInfoGift.SetActive(false);
        }
    }

    #region Gift
    public void ClickAd_Gift()
    {
        _indexWifi = 4;
        CheckWifi(this.gameObject);
    }

    // 획득가능아이템 & sprite & name
    public void SetGiftItem()
    {
        if (Singleton<MgrTime>.Instance.effectExpBuff == 0)
        {
            // With no exp buff running, the draw is 1 to 1000 because Range's int maximum is
            // exclusive. Index 0 gets 200/1000 = 20%, index 1 gets 30%, and indices 2 to 5 get
            // 12.5% each. For example, 510 gives index 2, the gasoline.
            int value = UnityEngine.Random.Range(1, 1001);
            if (value >= 1 && value <= 200) { indexGiftItem = 0; }
            else if (value >= 201 && value <= 500) { indexGiftItem = 1; }
            else if (value >= 501 && value <= 625) { indexGiftItem = 2; }
            else if (value >= 626 && value <= 750) { indexGiftItem = 3; }
            else if (value >= 751 && value <= 875) { indexGiftItem = 4; }
            else if (value >= 876 && value <= 1000) { indexGiftItem = 5; }
        }
        else
        {
            // While an exp buff is active, the draw stops at 875, so index 5 (another exp buff)
            // can't be rolled; the others keep their ranges, so index 1 becomes 300/875, about
            // 34%.
            int value = UnityEngine.Random.Range(1, 876);
            if (value >= 1 && value <= 200) { indexGiftItem = 0; }
            else if (value >= 201 && value <= 500) { indexGiftItem = 1; }
            else if (value >= 501 && value <= 625) { indexGiftItem = 2; }
            else if (value >= 626 && value <= 750) { indexGiftItem = 3; }
            else if (value >= 751 && value <= 875) { indexGiftItem = 4; }
        }

        if (indexGiftItem == 0)
        {
            // Each label is an I2 term with a count parameter; the counts here must match the
            // amounts GetGiftItem actually adds.
            textGiftItemName.GetComponent<Localize>().SetTerm("강화 총알 {[count]}");
            textGiftItemName.GetComponent<LocalizationParamsManager>().SetParameterValue("count","30");
        }  else if (indexGiftItem == 1) {
            textGiftItemName.GetComponent<Localize>().SetTerm("병따개 +{[count]}");
            textGiftItemName.GetComponent<LocalizationParamsManager>().SetParameterValue("count","5");
        } else if (indexGiftItem == 2) {
            textGiftItemName.GetComponent<Localize>().SetTerm("가솔린 {[count]}");
            textGiftItemName.GetComponent<LocalizationParamsManager>().SetParameterValue("count","5");
        } else if (indexGiftItem == 3) {
            textGiftItemName.GetComponent<Localize>().SetTerm("혈청 {[count]}");
            textGiftItemName.GetComponent<LocalizationParamsManager>().SetParameterValue("count","3");
        } else if (indexGiftItem == 4) {
            textGiftItemName.GetComponent<Localize>().SetTerm("철조망 {[count]}");
            textGiftItemName.GetComponent<LocalizationParamsManager>().SetParameterValue("count","3");
        } else if (indexGiftItem == 5) {
            textGiftItemName.GetComponent<Localize>().SetTerm("GiftBox_Item_32");
            textGiftItemName.GetComponent<LocalizationParamsManager>().SetParameterValue("count","20");
        }

        // spriteGifts needs at least six entries, in the same order as the indices above.
        imgGiftItem.sprite = spriteGifts[indexGiftItem];

        Debug.Log("SetGiftItem indexGiftItem " + indexGiftItem);
        Debug.Log("SetGiftItem textGiftItemName " + textGiftItemName.text);
    }

    public void GetGiftItem()
    {
        Debug.Log("GetGiftItem");
        // Uses the indexGiftItem rolled when the offer was shown; each branch adds the amount that
        // SetGiftItem's label promised.
        if (indexGiftItem == 0)
        {
            Singleton<World>.Instance.countBullet += 30;
            Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 획득했습니다.", "30", false);
        }
        else if (indexGiftItem == 1)
        {
            Singleton<World>.Instance.countCap += 5;
            Singleton<GameManager>.Instance.MiddleToastWithVaule("병뚜껑 {[value01]}개를 획득했습니다.", "5", false);
        }
        else if (indexGiftItem == 2)
        {
            Singleton<World>.Instance.countFuel += 5;
            Singleton<GameManager>.Instance.MiddleToastWithVaule("가솔린 {[value01]}개를 획득했습니다.", "5", false);
        }
        else if (indexGiftItem == 3)
        {
            Singleton<World>.Instance.countSerum += 3;
            Singleton<GameManager>.Instance.MiddleToastWithVaule("백신 {[value01]}개를 획득했습니다.", "3", false);
        }
        else if (indexGiftItem == 4)
        {
            Singleton<World>.Instance.countFence += 3;
            Singleton<GameManager>.Instance.MiddleToastWithVaule("철조망 {[value01]}개를 획득했습니다.", "3", false);
        }
        else if (indexGiftItem == 5)
        {
            Singleton<GameManager>.Instance.MiddleToastWithVaule("생존자 경험치 Exp {[value01]}배가 적용됩니다.", "2", false);
            // The 2 matches the multiplier shown in the toast.
            Singleton<MgrTime>.Instance.StartExpBuff(2, 20);
        }
    }
    #endregion

    IEnumerator LoadingCo()
    {
        loading.StartLoadingProgress(10f);

        // Closes the overlay after ten scaled seconds, regardless of whether the purchase has
        // finished.
        yield return new WaitForSeconds(10f);

        loading.EndLoadingProgress();
    }

    #region CheckWifi
    public void CheckWifi(GameObject _obj)
    {
        // The overlay is opened before the check and closed in both outcomes; the ad paths in
        // CheckWifi_Success open it again.
        loading.StartLoadingProgress(10f);

        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                loading.EndLoadingProgress();
                // SendMessage calls every component on _obj that has this method name; callers
                // pass this panel's own object, so CheckWifi_Success below runs.
                _obj.SendMessage("CheckWifi_Success");
            }
            else
            {
                loading.EndLoadingProgress();
                _obj.SendMessage("CheckWifi_Fail");

                // On failure, a warning popup is also shown for two seconds.
                StartCoroutine(ConnectNetworkMessageCo());
            }
        }));
    }

    // Wifi가 연결됬으면 
    public void CheckWifi_Success()
    {
        if (_indexWifi == 1)
        {
            // 유료결제
            //LoadingProgress을 호출하는 오브젝트의 밑에 LoadingProgress가 있는지 확인 후에 실행한다.
            if (loading != null)
                StartCoroutine(LoadingCo());

            InAppPurchaser.Instance.BuyProductID("vaccine_10_tier1");
        }
        else if (_indexWifi == 2)
        {
            // 광고
            bSendGiftItem = false;
            // The overlay stays open during the ad and is closed by RewardAd.
            loading.StartLoadingProgress(10f);
            UnityAdsHelper.Instance.ShowRewardedAd(this.gameObject);
        }
        else if (_indexWifi == 3)
        {
            // 광고
            bSendGiftItem = false;
            loading.StartLoadingProgress(10f);
            UnityAdsHelper.Instance.ShowRewardedAd(this.gameObject);
        }
        else if (_indexWifi == 4)
        {
            // 광고
            bSendGiftItem = true;
            loading.StartLoadingProgress(10f);
            UnityAdsHelper.Instance.ShowRewardedAd(this.gameObject);
        }

    }

    // Wifi가 연결안됬으면
    public void CheckWifi_Fail()
    {

    }

    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        // Any request error reports false, and any response reports true.
        UnityWebRequest www = UnityWebRequest.Get("http://google.com");
        yield return www.Send();

        if (www.isError)
        {
            action(false);
        }
        else
        {
            action(true);
        }
        // Disposed only after the callback has run.
        www.Dispose();
    }

    IEnumerator ConnectNetworkMessageCo()
    {
        GameObject _panel = Instantiate(Resources.Load("Panels/Popup_warning_networking"), Vector3.zero, Quaternion.identity) as GameObject;
        // Parented under the panel with worldPositionStays false, so the popup keeps its local UI
        // layout.
        _panel.transform.SetParent(this.gameObject.transform, false);

        // A realtime wait, so the popup still closes while Time.timeScale is 0 in time-out mode.
        yield return new WaitForSecondsRealtime(2f);

        Destroy(_panel);
    }
    #endregion
}
