/*
 * Runs the lobby scene. Start first begins a gift-box check, then waits half a second. After that
 * it either runs the full lobby setup or shows one of three things: the free spin popup, the
 * cross-promotion object or the news. The choice depends on the survival day count and on whether
 * the lobby has been entered before. InitData runs at most once per controller. It reacts to flags
 * left on the World singleton, advances tutorial steps and refreshes the info widgets. The
 * panel-opening methods hide the lobby canvas and make the opened panel the only entry in the
 * popup list. Network-dependent actions share one reachability coroutine that reports its result
 * through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameVanilla.Core;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LobbyController : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by the instance getter.
    /// </summary>
    private static LobbyController _instance;

    public LobbyMain_GroupInfo lobbyGroupInfo;
    public LobbyMain_ResourceInfo lobbyResourceInfo;
    public LobbyMain_SurvivalInfo lobbySurvivalInfo;
    public CtrExpBuff ctrExpBuff;
    public CtrBulletBuff ctrBulletBuff;

    public GameObject canvasLobby;
    public GameObject canvasPanels;

    public GameObject panelStore;
    public GameObject panelFriends;
    public GameObject panelCampMgr;

    public GameObject UI_Top;
    public GameObject UI_Bottom;
    public GameObject UI_Center;
    public GameObject panelDayWarning;

    /// <summary>
    /// Store tab used by the parameterless OpenStore; OpenStore(int) overwrites it.
    /// </summary>
    [NonSerialized] public int indexStoreTab;

    public Image blackFade;
    /// <summary>
    /// Assigned in Awake from the serialized panels, so they stay null until Awake has run;
    /// ctrPlayer is never assigned here.
    /// </summary>
    [NonSerialized] public PanelStore ctrStore;
    [NonSerialized] public CtrCampManages mgrCamp;
    [NonSerialized] public PanelPlayer ctrPlayer;
    [NonSerialized] public PanelFriends ctrFriends;

    public GameObject objSpinFree;
    public GameObject objSpinSpecail;
    public GameObject objNews;
    public GameObject objCross;
    public GameObject objLoading;
    public GameObject prefab_GiftBox;

    public static LobbyController instance
    {
        get
        {
            // Unity's null check also treats a destroyed controller as null, so a new scene's
            // controller is looked up again; the getter returns null if none exists.
            if (_instance == null)
                _instance = FindObjectOfType<LobbyController>();
            return _instance;
        }
    }

    public PlacementExample tapjoyOverwall;
    /// <summary>
    /// Set only when Start auto-shows the free spin object.
    /// </summary>
    [NonSerialized] public bool bAutoPopupSpin;
    public LoadingProgress loadingProcess;

    void Awake()
    {
        Singleton<World>.Instance.bStart = true;
        // Later methods use these components without checks, so each panel must carry the matching
        // component.
        ctrStore = panelStore.GetComponent<PanelStore>();
        mgrCamp = panelCampMgr.GetComponent<CtrCampManages>();
        ctrFriends = panelFriends.GetComponent<PanelFriends>();
    }

    public void LoadNewScene()
    {
        Singleton<World>.Instance.LoadScene("TestMap");
    }

    IEnumerator Start()
    {
        // Started before the wait, so the gift-box check runs alongside the half-second delay.
        CheckWifi_GiftBox_NoLoadingBar();
        yield return new WaitForSeconds(0.5f);

        if (Lobby_ResourceDataLink.Instance != null)
            Lobby_ResourceDataLink.Instance.SetLobbyButton();

        Singleton<GameManager>.Instance._PanelLoading.LoadingOff();
        Singleton<SoundManager>.Instance.PlayBGM("bgm_lobby_default");
        Singleton<SoundManager>.Instance.PlaySubBGM("lobby_amb_default");

        // With totalCount_Day 3, InitData runs at once. With day 6 on the first lobby entry
        // (stateStartLobby 0), the spin, cross-promotion or news branch runs and InitData is not
        // called from Start. On later entries InitData runs.
        if (Singleton<World>.Instance.groupInfo.totalCount_Day <= 5)
            InitData();
        else if (Singleton<MgrData>.Instance.stateStartLobby == 0)
        {
            if (!PlayerPrefs2.GetBool("SpinFree"))
            {
                objSpinFree.SetActive(true);
                bAutoPopupSpin = true;
            }
            else if (Singleton<MgrNetwork>.Instance.serviceInfo.bCrossProm)
            {
                objCross.SetActive(true);
            }
            else
                CheckWifi_News();
        }
        else
            InitData();

        // Marks the lobby as entered, so returning to this scene goes straight to InitData.
        Singleton<MgrData>.Instance.stateStartLobby = 1;
    }

    bool bInit;

    public void InitData()
    {
        // Makes repeated calls no-ops for the life of this controller.
        if (bInit) return;
        bInit = true;

        Singleton<MgrTutorial>.Instance.SetData();

        // Priority order: defeat panel, then level-up panel, then return from arcade, then a
        // pending bullet-store request, otherwise the day warning.
        Singleton<World>.Instance.CheckIndexPlayer();
        if (Singleton<World>.Instance.bDefeat)
        {
            GameObject obj = (GameObject) Instantiate(Resources.Load("Panels/Panel_defeat"), Vector3.zero, Quaternion.identity);
            // At tutorial index 34 the defeat panel goes under canvasPanels. The level-up check
            // below uses greater-than, so at 34 that panel goes under the tutorial canvas instead.
            if (Singleton<MgrTutorial>.Instance.indexTutorial >= 34)
                obj.transform.SetParent(canvasPanels.transform, false);
            else
                obj.transform.SetParent(Lobby_ResourceDataLink.Instance.objCanvas.transform, false);

            CheckTutorialIndex();
        }
        else if (Singleton<World>.Instance.bLevelUp)
        {
            // At tutorial steps 6 and 16 the pending tutorial action is cleared before the
            // level-up panel appears.
            if (Singleton<MgrTutorial>.Instance.indexTutorial == 6 || Singleton<MgrTutorial>.Instance.indexTutorial == 16)
                Lobby_ResourceDataLink.Instance.ClearAction();

            Singleton<SoundManager>.Instance.PlayEffect("lobby_bgsfx_group_levelup");
            GameObject obj = (GameObject) Instantiate(Resources.Load("Panels/Panel_levelup_group"), Vector3.zero, Quaternion.identity);
            if (Singleton<MgrTutorial>.Instance.indexTutorial > 34)
                obj.transform.SetParent(canvasPanels.transform, false);
            else
                obj.transform.SetParent(Lobby_ResourceDataLink.Instance.objCanvas.transform, false);
        }
        else if (Singleton<World>.Instance.bFromArcade)
        {
            // After arcade the store opens only for a pending bullet request; otherwise neither
            // the day warning nor the tutorial check runs.
            if(Singleton<World>.Instance.bStoreBullet)
            {
                // Cleared before opening the store, so the next lobby entry does not reopen it.
                Singleton<World>.Instance.bStoreBullet = false;
                OpenStore(3);
            }
        }
        else if (Singleton<World>.Instance.bStoreBullet)
        {
            Singleton<World>.Instance.bStoreBullet = false;
            OpenStore(3);
        }
        else
        {
            panelDayWarning.SetActive(true);
            CheckTutorialIndex();
        }

        // Reset after the branch so the next lobby visit is not treated as a return.
        Singleton<World>.Instance.bFromSearch = false;
        Singleton<World>.Instance.bFromArcade = false;
        InitLobbyData();
        CtrLobbyMapImage.Instance.SetData();
        MgrNewItems.Instance.Check_HiddenMenu();
    }

    public void InitLobbyData()
    {
        lobbyGroupInfo.SetData();
        lobbySurvivalInfo.SetData();
        lobbyResourceInfo.SetData();
        ctrExpBuff.SetData();
        ctrBulletBuff.SetData();
    }

    /// <summary>
    /// Each case matches one exact tutorial index. Indices 28 to 34 also need a level or day
    /// threshold. Example: index 32 and day 9 initialise purchasing if it isn't ready, then run
    /// step 33. On day 8 nothing happens until a later InitData. Indices not listed, such as 31, do
    /// nothing.
    /// </summary>
    public void CheckTutorialIndex()
    {
        if (Singleton<MgrTutorial>.Instance.indexTutorial == 6)
        {
            Singleton<GameManager>.Instance.MiddleToast_Tutorial(I2.Loc.ScriptLocalization.Get("튜토리얼_STEP 10"));
            Lobby_ResourceDataLink.Instance.Action_Step07();
        }
        else if (Singleton<MgrTutorial>.Instance.indexTutorial == 16)
        {
            Singleton<GameManager>.Instance.MiddleToast_Tutorial(I2.Loc.ScriptLocalization.Get("튜토리얼_STEP 15"));
            Lobby_ResourceDataLink.Instance.Action_Step17();
        }
        else if (Singleton<MgrTutorial>.Instance.indexTutorial == 28)
        {
            if (Singleton<World>.Instance.groupInfo.level >= 4)
            {
                Lobby_ResourceDataLink.Instance.Action_Step29();
                Lobby_ResourceDataLink.Instance.SetData();
            }
        }
        else if (Singleton<MgrTutorial>.Instance.indexTutorial == 29)
        {
            if (Singleton<World>.Instance.groupInfo.totalCount_Day >= 7)
            {
                Lobby_ResourceDataLink.Instance.Action_Step30();
            }
        }
        else if (Singleton<MgrTutorial>.Instance.indexTutorial == 30)
        {
            if (Singleton<World>.Instance.groupInfo.totalCount_Day >= 8)
            {
                Lobby_ResourceDataLink.Instance.Action_Step31();
                Lobby_ResourceDataLink.Instance.SetData();
            }
        }
        else if (Singleton<MgrTutorial>.Instance.indexTutorial == 32)
        {
            if (Singleton<World>.Instance.groupInfo.totalCount_Day >= 9)
            {
                if (!InAppPurchaser.Instance.bInitialized)
                    InAppPurchaser.Instance.InitializePurchasing();

                Lobby_ResourceDataLink.Instance.Action_Step33();
                Lobby_ResourceDataLink.Instance.SetData();
            }
        }
        else if (Singleton<MgrTutorial>.Instance.indexTutorial == 33)
        {
            if (Singleton<World>.Instance.groupInfo.totalCount_Day >= 11)
            {
                Lobby_ResourceDataLink.Instance.Action_Step34();
                Lobby_ResourceDataLink.Instance.SetData();
            }
        }
        else if (Singleton<MgrTutorial>.Instance.indexTutorial == 34)
        {
            if (Singleton<World>.Instance.groupInfo.level >= 5)
                Lobby_ResourceDataLink.Instance.Action_Step35();            
        }

    }

    /// <summary>
    /// Animated by MenuOut and MenuIn, separately from the UI_Top/UI_Bottom/UI_Center groups.
    /// </summary>
    public RectTransform menuTop, menuBottom;
    public CanvasGroup menuCenter;

    /// <summary>
    /// Shows all three lobby UI groups together; UIOff hides the same three.
    /// </summary>
    public void UIOn()
    {
        UI_Top.SetActive(true);
        UI_Bottom.SetActive(true);
        UI_Center.SetActive(true);
    }

    public void UIOff()
    {
        UI_Top.SetActive(false);
        UI_Bottom.SetActive(false);
        UI_Center.SetActive(false);
    }

    /// <summary>
    /// Same as OpenSurvivor except for tab 0 instead of 1.
    /// </summary>
    public void OpenAgit()
    {
        Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");
        panelCampMgr.SetActive(true);
        mgrCamp.SeletTap(0);
        canvasLobby.SetActive(false);
        // Clearing first leaves the camp panel as the only registered popup.
        MgrPopupObject.Instance.objPopups.Clear();
        MgrPopupObject.Instance.objPopups.Add(panelCampMgr);
    }

    public GameObject maps;

    /// <summary>
    /// Unlike the panels, the map is not added to the popup list.
    /// </summary>
    public void OpenMap()
    {
        Singleton<SoundManager>.Instance.PlayEffect("lobby_btn_start");
        maps.SetActive(true);
        canvasLobby.SetActive(false);
    }

    public void ClickArcadeMode()
    {
        Singleton<SoundManager>.Instance.PlayEffect("lobby_btn_start");
        // InitData reads this flag when the lobby loads again.
        Singleton<World>.Instance.bFromArcade = true;
        Singleton<World>.Instance.LoadScene("Lobby Arcade");
    }

    public GameObject panelSurvivorGroup;

    public void OpenSurvivor()
    {
        Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");
        panelCampMgr.SetActive(true);
        mgrCamp.SeletTap(1);
        canvasLobby.SetActive(false);
        MgrPopupObject.Instance.objPopups.Clear();
        MgrPopupObject.Instance.objPopups.Add(panelCampMgr);


    }

    /// <summary>
    /// Same as OpenSurvivor but with a different sound, and the popup list is left untouched.
    /// </summary>
    public void OpenSurvivorClickHomeIcon()
    {
        Singleton<SoundManager>.Instance.PlayEffect("lobby_btn_home");
        panelCampMgr.SetActive(true);
        mgrCamp.SeletTap(1);
        canvasLobby.SetActive(false);
    }

    public void OpenSurvivorGroup()
    {
        Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");
        canvasLobby.SetActive(false);
        panelSurvivorGroup.SetActive(true);
        MgrPopupObject.Instance.objPopups.Clear();
        MgrPopupObject.Instance.objPopups.Add(panelSurvivorGroup);
    }

    /// <summary>
    /// Reopens the tab last stored in indexStoreTab.
    /// </summary>
    public void OpenStore()
    {
        Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");
        ctrStore.OpenStore(indexStoreTab);
        panelStore.SetActive(true);
        canvasLobby.SetActive(false);
        maps.SetActive(false);
        MgrPopupObject.Instance.objPopups.Clear();
        MgrPopupObject.Instance.objPopups.Add(panelStore);
    }

    /// <summary>
    /// Besides opening the store, this also hides the survivor group. It sets isSearch so the next
    /// ClosePanel leaves the menu as it is.
    /// </summary>
    public void OpenStore(int _index, bool isSearch = false)
    {
        this.isSearch = true;
        Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");
        indexStoreTab = _index;
        ctrStore.OpenStore(_index);
        panelStore.SetActive(true);
        canvasLobby.SetActive(false);
        maps.SetActive(false);
        panelSurvivorGroup.SetActive(false);
        MgrPopupObject.Instance.objPopups.Clear();
        MgrPopupObject.Instance.objPopups.Add(panelStore);
    }

    public void OpenFriends()
    {
        Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");
        // Starts the loading bar with 10 as its argument; the reachability check then decides
        // whether the friends panel opens.
        loadingProcess.StartLoadingProgress(10f);
        CheckWifi_Friends();
    }

    /// <summary>
    /// Cleared by ClosePanel when it skips MenuIn.
    /// </summary>
    public bool isSearch;

    /// <summary>
    /// Like ClosePanel but plays no sound, hides no panel, leaves the menu alone and does not
    /// refresh the buff widgets.
    /// </summary>
    public void ClosePanelUpdateData()
    {
        lobbyGroupInfo.SetData();
        lobbyResourceInfo.SetData();
        lobbySurvivalInfo.SetData();
        canvasLobby.SetActive(true);
    }

    public void ClosePanel(GameObject panel)
    {
        Singleton<SoundManager>.Instance.PlayEffect("common_btn_close");
        lobbyGroupInfo.SetData();
        lobbyResourceInfo.SetData();
        lobbySurvivalInfo.SetData();
        canvasLobby.SetActive(true);

        panel.SetActive(false);
        // Example: after ClickPlayerSearch has hidden the menu and isSearch is false, the menu
        // slides back in. If isSearch is true, the menu stays out and the flag is cleared.
        if (!menuCenter.gameObject.activeSelf && !isSearch)
            MenuIn();
        else
            isSearch = false;
    }

    public void ClickIncreaseDay(int _day)
    {
        // Passes the button's day count straight to World.
        Singleton<World>.Instance.IncreaseSurvialDayTest(_day);
    }

    public void ClickResetData()
    {
        // Wipes all saved preferences before the save data is rebuilt and the start scene loads.
        PlayerPrefs.DeleteAll();
        // The kept tutorial manager would otherwise write its old progress back as the new save.
        Destroy(Singleton<MgrTutorial>.Instance.gameObject);
        Singleton<World>.Instance.InitSaveData();
        Singleton<World>.Instance.LoadScene("StartScene");
    }

    public LobbySwipeMap ctrMoveMap;

    public void ClickPlayerSearch()
    {
        Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");
        // Swipes the map and slides the menus out together.
        ctrMoveMap.MoveRight();
        MenuOut();
    }

    /// <summary>
    /// Becomes true only when the fade-out tween finishes; MenuIn clears it immediately.
    /// </summary>
    public bool bMenuOut;

    public void MenuOut(float time = 0.2f)
    {
        // The centre fades to 0 while the top moves to y 70 and the bottom to y -75, each over
        // time seconds (0.2 by default). The objects stay active until the bottom tween's
        // OnComplete.
        menuCenter.DOFade(0f, time).SetEase(Ease.Linear);
        menuTop.DOAnchorPosY(70f, time).SetEase(Ease.Linear);
        menuBottom.DOAnchorPosY(-75f, time).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                menuCenter.gameObject.SetActive(false);
                menuTop.gameObject.SetActive(false);
                menuBottom.gameObject.SetActive(false);
                bMenuOut = true;
            });
    }

    public void MenuIn(float time = 0.2f)
    {
        // Activated before tweening so the slide-in is visible; the targets -70 and 75 mirror
        // MenuOut.
        menuCenter.gameObject.SetActive(true);
        menuTop.gameObject.SetActive(true);
        menuBottom.gameObject.SetActive(true);
        menuCenter.DOFade(1f, time).SetEase(Ease.Linear);
        menuTop.DOAnchorPosY(-70f, time).SetEase(Ease.Linear);
        menuBottom.DOAnchorPosY(75f, time).SetEase(Ease.Linear);
        bMenuOut = false;
    }

    public void CheckWifi_Friends()
    {
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            // If the check succeeds, the friends panel opens and becomes the only popup. Otherwise
            // the loading bar ends and a network warning appears.
            if (isConnected)
            {
                panelFriends.SetActive(true);
                ctrFriends.SetData();
                canvasLobby.SetActive(false);
                MgrPopupObject.Instance.objPopups.Clear();
                MgrPopupObject.Instance.objPopups.Add(panelFriends);
            }
            else
            {
                loadingProcess.EndLoadingProgress();
                StartCoroutine(ConnectNetworkMessageCo());
            }
        }
        ));
    }

    /// <summary>
    /// Reports by callback rather than by return value. The callback runs before the request is
    /// disposed.
    /// </summary>
    IEnumerator checkInternetConnection(Action<bool> action)
    {
        UnityWebRequest www = UnityWebRequest.Get("http://google.com");
        yield return www.Send();
        // False only when isError is set; any other completion counts as connected.
        if (www.isError)
            action(false);
        else
            action(true);
        www.Dispose();
    }

    IEnumerator ConnectNetworkMessageCo()
    {
        // The warning popup sits under canvasPanels and is destroyed two seconds later.
        GameObject _panel = (GameObject) Instantiate(Resources.Load("Panels/Popup_warning_networking"), Vector3.zero, Quaternion.identity);
        _panel.transform.SetParent(canvasPanels.transform, false);
        yield return new WaitForSeconds(2.0f);
        Destroy(_panel);
    }

    /// <summary>
    /// Calls CheckWifi_Success or CheckWifi_Fail on the given object through SendMessage. That
    /// object needs a method with the matching name, or Unity reports a missing receiver.
    /// </summary>
    public void CheckWifi(GameObject _obj)
    {
        loadingProcess.StartLoadingProgress(10f);
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                loadingProcess.EndLoadingProgress();
                _obj.SendMessage("CheckWifi_Success");
            }
            else
            {
                loadingProcess.EndLoadingProgress();
                _obj.SendMessage("CheckWifi_Fail");
                StartCoroutine(ConnectNetworkMessageCo());
            }
        }
        ));
    }

    public void CheckWifi_GiftBox()
    {
        loadingProcess.StartLoadingProgress(10f);
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                // On success the postbox request is made; the loading bar started above is only
                // ended here on failure.
                Singleton<MgrNetwork>.Instance.PostboxItem();
            }
            else
            {
                loadingProcess.EndLoadingProgress();
                StartCoroutine(ConnectNetworkMessageCo());
            }
        }
        ));
    }

    public void CheckWifi_GiftBox_NoLoadingBar()
    {
        // Reset before the check, whatever the outcome; when offline nothing else happens and no
        // warning is shown.
        Singleton<MgrNetwork>.Instance.bOpenGiftBox = false;
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                Singleton<MgrNetwork>.Instance.PostboxItem_NoLoadingBar();
            }
        }
        ));
    }

    public void CheckWifi_News()
    {
        loadingProcess.StartLoadingProgress(10f);
        // Both outcomes end the loading bar before acting; only failure shows the warning popup.
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                loadingProcess.EndLoadingProgress();
                CheckWifi_News_Success();
            }
            else
            {
                loadingProcess.EndLoadingProgress();
                CheckWifi_News_Fail();
                StartCoroutine(ConnectNetworkMessageCo());
            }
        }
        ));
    }

    public void CheckWifi_News_Success()
    {
        // Requests the news data once connectivity has been confirmed.
        Singleton<MgrNetwork>.Instance.RequestNewsData();
    }

    public void CheckWifi_News_Fail()
    {
    }
}
