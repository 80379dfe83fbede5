/*
 * Drives the lobby through the host's text commands and checks which panels are active, what
 * labels read and what the managers hold afterwards. LobbyTest adds helpers over GameTest: Shown
 * looks for an active live object by name, Text reads a TextMeshPro label, Click runs a command
 * and fails on a reply starting with "error", and EnterLobby reloads Lobby Main. Most tests call
 * StartGame, set fields on singletons such as World, MgrData, MgrTutorial or MgrNetwork, and then
 * re-enter the lobby so its start logic reads them. Popups joins the popup manager's list with
 * commas, so one exact string checks both which popups are open and how many.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public abstract class LobbyTest : GameTest
{
    /// <summary>
    /// A name counts only while the object is active in the hierarchy, so an object under an
    /// inactive parent reads as hidden, and a name no live object has gives false.
    /// </summary>
    protected static bool Shown(string _name)
    {
        return Engine.LiveObjects.Any(o => o.name == _name && o.activeInHierarchy);
    }

    protected static string Text(string _name)
    {
        // Find takes the first live object with that name, so with duplicate names the label read
        // is whichever the engine lists first; Find throws when none exists.
        return Find(_name).GetComponent<TextMeshProUGUI>().text;
    }

    protected static void Click(string _command)
    {
        string _result = Run(_command);
        // The reply doubles as the assertion message, so a failed command reports the host's own
        // error text.
        Assert.False(_result.StartsWith("error"), _result);
    }

    protected static void EnterLobby()
    {
        // Loading Lobby Main again reruns its start logic against whatever singleton state the
        // test set, and the one second of frames lets panels opened on entry appear.
        Engine.LoadScene("Lobby Main");
        Engine.Run(1f);
    }
}

public class LobbyTests : LobbyTest
{
    private static string Popups()
    {
        // Entries follow the order of objPopups, so "PanelNews" alone means exactly one popup is
        // open.
        return string.Join(",", MgrPopupObject.Instance.objPopups.Select(o => o.name));
    }

    [Fact]
    public void StartReachesLobbyWithInfoShownAndSecondStartKeepsUuid()
    {
        StartGame();
        // The first start must log no error, close the loading panel and start both lobby tracks;
        // the joined labels read name "Player", level 1, "1 days left" and 200/200 food.
        Assert.DoesNotContain(Debug.History, l => l.StartsWith("Error:"));
        Assert.False(Singleton<GameManager>.Instance._PanelLoading.loadingPanel.activeSelf);
        Assert.True(Logged("PlayBGM bgm_lobby_default") && Logged("PlaySubBGM lobby_amb_default"));
        Assert.Equal("Player 1 1 days left 200/200", Text("textGroupName") + " " + Text("textLevel") + " " + Text("textCountDay") + " " + Text("textFood"));
        Assert.True(Shown("PanelDayWarning"));
        string _uuid = Singleton<MgrNetwork>.Instance.UUID;

        // The UUID must survive Engine.Reset, which the test's own data folder outlives, so a
        // second start reads back the same value.
        Engine.Reset();
        StartGame();
        Assert.Equal(_uuid, Singleton<MgrNetwork>.Instance.UUID);
    }

    [Fact]
    public void FirstEntryAfterDayFiveShowsFreeSpinThenCrossPromotionThenNews()
    {
        StartGame();
        MgrData _data = Singleton<MgrData>.Instance;
        // Day 5 is the boundary: with stateStartLobby at 0 the day warning still shows and the
        // free spin does not, while day 6 swaps both.
        Singleton<World>.Instance.groupInfo.totalCount_Day = 5;
        _data.stateStartLobby = 0;
        EnterLobby();
        Assert.True(Shown("PanelDayWarning") && !Shown("PanelSpinFree"));

        Singleton<World>.Instance.groupInfo.totalCount_Day = 6;
        _data.stateStartLobby = 0;
        EnterLobby();
        Assert.True(Shown("PanelSpinFree") && !Shown("PanelDayWarning"));
        // Showing the free spin sets stateStartLobby to 1.
        Assert.Equal(1, _data.stateStartLobby);
        Click("PanelSpinFree StartSpinFree");
        Click("LobbyController ClosePanel PanelSpinFree");
        // After spinning and closing, running InitData again brings back the day warning with the
        // group name intact.
        Click("LobbyController InitData");
        Assert.True(Shown("PanelDayWarning"));
        Assert.Equal("Player", Text("textGroupName"));

        _data.stateStartLobby = 0;
        // With cross-promotion on, that panel wins over both the free spin and the news.
        Singleton<MgrNetwork>.Instance.serviceInfo.bCrossProm = true;
        EnterLobby();
        Assert.True(Shown("PanelCross") && !Shown("PanelSpinFree") && !Shown("PanelNews"));

        _data.stateStartLobby = 0;
        Singleton<MgrNetwork>.Instance.serviceInfo.bCrossProm = false;
        EnterLobby();
        // With it off, news shows within five seconds as the only popup, and neither the cross
        // panel nor the day warning is shown.
        Assert.True(Engine.RunUntil(() => Shown("PanelNews"), 5f));
        Assert.Equal("PanelNews", Popups());
        Assert.False(Shown("PanelCross") || Shown("PanelDayWarning"));
    }

    [Fact]
    public void InitDataShowsOnlyTheFirstResultInOrderThenTheTutorialCheck()
    {
        StartGame();
        World _world = Singleton<World>.Instance;
        // The four panels InitData can choose between; each case expects at most one of them
        // active.
        string[] _results = new string[] { "Panel_defeat(Clone)", "Panel_levelup_group(Clone)", "StoreTab3", "PanelDayWarning" };
        // tutorial step, defeat, level-up, from arcade, bullet store; then the panel shown, its parent, tutorial check run
        object[][] _cases = new object[][]
        {
            new object[] { 6, true, true, true, true, "Panel_defeat(Clone)", "canvasTutorial", true },
            new object[] { 34, true, false, false, false, "Panel_defeat(Clone)", "canvasPanels", false },
            new object[] { 6, false, true, true, true, "Panel_levelup_group(Clone)", "canvasTutorial", false },
            new object[] { 34, false, true, false, false, "Panel_levelup_group(Clone)", "canvasTutorial", false },
            new object[] { 6, false, false, true, false, null, null, false },
            new object[] { 6, false, false, true, true, "StoreTab3", "PanelStore", false },
            new object[] { 6, false, false, false, true, "StoreTab3", "PanelStore", false },
            new object[] { 6, false, false, false, false, "PanelDayWarning", "canvasPanels", true },
        };
        // The table shows the precedence: defeat beats level-up, level-up beats the bullet store,
        // the store tab needs bStoreBullet, the arcade flag alone shows nothing, and the day
        // warning shows only with every flag off.
        foreach (object[] c in _cases)
        {
            Singleton<MgrTutorial>.Instance.indexTutorial = (int)c[0];
            _world.bDefeat = (bool)c[1];
            _world.bLevelUp = (bool)c[2];
            _world.bFromArcade = (bool)c[3];
            _world.bStoreBullet = (bool)c[4];
            // Set in every case so the last check can show that entering the lobby clears it along
            // with bFromArcade.
            _world.bFromSearch = true;
            Debug.History.Clear();
            EnterLobby();

            // Count(Shown) uses the helper as the predicate: 0 panels for the arcade-only case,
            // exactly 1 otherwise.
            Assert.Equal(c[5] == null ? 0 : 1, _results.Count(Shown));
            if (c[5] != null)
            {
                // The parent shows where the panel was placed: defeat goes under canvasTutorial at
                // step 6 but canvasPanels at step 34, while level-up sits under canvasTutorial at
                // either step.
                Assert.Equal((string)c[6], Engine.LiveObjects.First(o => o.name == (string)c[5] && o.activeInHierarchy).transform.parent.name);
            }
            // The tutorial-check log line appears only at step 6 with defeat, or with every flag
            // off.
            Assert.Equal((bool)c[7], Logged("튜토리얼_STEP 10"));
            // bStoreBullet survives only when it was set and a higher-precedence panel (defeat or
            // level-up) took the slot; showing the store tab consumes it.
            Assert.Equal((bool)c[4] && (string)c[5] != "StoreTab3", _world.bStoreBullet);
            Assert.False(_world.bFromArcade || _world.bFromSearch);
        }
    }

    [Fact]
    public void NavigationShowsEachPanelAndTabAndChangesScenes()
    {
        StartGame();
        // OpenAgit opens PanelCampMgr on the agit tab, hides canvasLobby, and closing it brings
        // the lobby canvas back.
        Click("LobbyController OpenAgit");
        Assert.True(Shown("CampTabAgit") && !Shown("CampTabSurvivor") && !Shown("canvasLobby"));
        Assert.Equal("PanelCampMgr", Popups());
        Click("LobbyController ClosePanel PanelCampMgr");
        Assert.True(Shown("canvasLobby") && !Shown("PanelCampMgr"));
        Click("LobbyController OpenSurvivorGroup");
        Click("LobbyController ClosePanel PanelSurvivorGroup");
        // From the home icon the survivor tab shows but the popup list holds PanelSurvivorGroup;
        // OpenSurvivor then leaves PanelCampMgr as the only entry.
        Click("LobbyController OpenSurvivorClickHomeIcon");
        Assert.True(Shown("CampTabSurvivor") && !Shown("CampTabAgit") && !Shown("canvasLobby"));
        Assert.Equal("PanelSurvivorGroup", Popups());
        Click("LobbyController OpenSurvivor");
        Assert.Equal("PanelCampMgr", Popups());

        Click("LobbyController OpenStore 2");
        Click("LobbyController ClosePanel PanelStore");
        // After the store was opened on tab 2, OpenStore with no argument shows StoreTab2 rather
        // than tab 0.
        Click("LobbyController OpenStore");
        Assert.True(Shown("StoreTab2") && !Shown("StoreTab0") && !Shown("canvasLobby"));
        Click("LobbyController OpenMap");
        Assert.True(Shown("Maps") && !Shown("canvasLobby"));
        Click("LobbyController ClosePanel Maps");

        Click("LobbyController OpenFriends");
        // Half a second lets the friends request to the game-server stub finish, so the loading
        // object is hidden again and the panel shows the player's UUID.
        Engine.Run(0.5f);
        Assert.True(Shown("PanelFriends") && !Shown("objLoading"));
        Assert.Equal(Singleton<MgrNetwork>.Instance.UUID, Text("textUUID"));
        Assert.Equal("PanelFriends", Popups());
        Click("LobbyController ClosePanel PanelFriends");

        // UIOff hides all three UI groups and UIOn shows them again.
        Click("LobbyController UIOff");
        Assert.False(Shown("UI_Top") || Shown("UI_Center") || Shown("UI_Bottom"));
        Click("LobbyController UIOn");
        Assert.True(Shown("UI_Top") && Shown("UI_Center") && Shown("UI_Bottom"));

        // Arcade mode loads Lobby Arcade and sets bFromArcade; back in the lobby, LoadNewScene
        // goes to TestMap.
        Click("LobbyController ClickArcadeMode");
        Assert.True(Engine.CurrentScene == "Lobby Arcade" && Singleton<World>.Instance.bFromArcade);
        EnterLobby();
        Click("LobbyController LoadNewScene");
        Assert.Equal("TestMap", Engine.CurrentScene);
    }

    [Fact]
    public void FriendsWithoutConnectionShowTheWarningForTwoSeconds()
    {
        StartGame();
        // Pointing UNITY_WEB_BASE away from the game-server stub makes the friends request fail:
        // no panel or loading object shows, only the networking warning, which is gone after 2.1
        // seconds.
        Environment.SetEnvironmentVariable("UNITY_WEB_BASE", "http://127.0.0.1:9");
        Click("LobbyController OpenFriends");
        Assert.False(Shown("PanelFriends") || Shown("objLoading"));
        Assert.True(Shown("Popup_warning_networking(Clone)"));
        Engine.Run(2.1f);
        Assert.False(Shown("Popup_warning_networking(Clone)"));
    }

    [Fact]
    public void ClosePanelSlidesMenusBackUnlessTheStoreWasOpenedForTheSearch()
    {
        StartGame();
        LobbyController _lobby = LobbyController.instance;
        // Player search slides the menus out; 0.3 s lets the slide finish.
        Click("LobbyController ClickPlayerSearch");
        Engine.Run(0.3f);
        Assert.True(_lobby.bMenuOut && !Shown("UI_Center") && !Shown("UI_Top"));

        // Closing a store opened during the search keeps the menus out but ends isSearch.
        Click("LobbyController OpenStore 3");
        Click("LobbyController ClosePanel PanelStore");
        Engine.Run(0.3f);
        Assert.True(_lobby.bMenuOut && !Shown("UI_Center") && !_lobby.isSearch);

        // The next close, of the map, slides the menus back: top at y -70, bottom at y 75 and the
        // centre group fully opaque.
        Click("LobbyController OpenMap");
        Click("LobbyController ClosePanel Maps");
        Engine.Run(0.3f);
        Assert.True(!_lobby.bMenuOut && Shown("UI_Center") && Shown("UI_Top") && Shown("UI_Bottom"));
        Assert.Equal(-70f, _lobby.menuTop.anchoredPosition.y, 3);
        Assert.Equal(75f, _lobby.menuBottom.anchoredPosition.y, 3);
        Assert.Equal(1f, _lobby.menuCenter.alpha, 3);
    }

    [Fact]
    public void ResetDataStartsOverAndIncreaseDayAdvancesDays()
    {
        StartGame();
        // Two days added to day 1 give 3.
        Click("LobbyController ClickIncreaseDay 2");
        Assert.Equal(3, Singleton<World>.Instance.groupInfo.totalCount_Day);
        // Tutorial progress, upgrade state and a SpinFree pref are set so the reset has something
        // to clear.
        Singleton<MgrTutorial>.Instance.indexTutorial = 7;
        Click("MgrTutorial ClearStep");
        Singleton<MgrTutorial>.Instance.stateUpgrade = 1;
        PlayerPrefs2.SetBool("SpinFree", true);

        Click("LobbyController ClickResetData");
        // The pref is deleted at once, before the reload reaches Lobby Main again.
        Assert.False(PlayerPrefs.HasKey("SpinFree"));
        Assert.True(Engine.RunUntil(() => Engine.CurrentScene == "Lobby Main", 20f));
        Engine.Run(1f);
        Assert.Equal(1, Singleton<World>.Instance.groupInfo.totalCount_Day);
        Assert.Equal(0, Singleton<MgrTutorial>.Instance.indexTutorial);
        // The saved tutorial JSON starts over with indexTutorial 0 and stateUpgrade 0, and the
        // guide label shows the first step.
        Assert.StartsWith("{\"indexTutorial\": 0,", PlayerPrefs.GetString("jsonString_Tutorial"));
        Assert.Contains("\"stateUpgrade\": 0,", PlayerPrefs.GetString("jsonString_Tutorial"));
        Assert.Equal("Tutorial_Step_01", Text("textGuide"));
    }

    [Fact]
    public void LoadingOverlayTurnedOffWhileFadingInClosesAfterTheFadeAndResetsItsText()
    {
        StartGame();
        PanelLoading _loading = Singleton<GameManager>.Instance._PanelLoading;
        Click("PanelLoading LoadingOn");
        // LoadingOff during the fade-in hides the panel at once, yet 0.4 s later it is active
        // again until the fade ends.
        Click("PanelLoading LoadingOff");
        Assert.False(_loading.loadingPanel.activeSelf);
        Engine.Run(0.4f);
        Assert.True(_loading.loadingPanel.activeSelf);
        // The info text must be the localized Loading_ entry whose suffix matches the sprite name
        // after the "_LoadingImage/loading" prefix.
        string _index = _loading.loadingImage.sprite.name.Substring("_LoadingImage/loading".Length);
        Assert.Equal(I2.Loc.ScriptLocalization.Get("Loading_" + _index), _loading.textInfo.text);
        // One second after LoadingOn the panel is closed and the dim fully transparent.
        Engine.Run(0.6f);
        Assert.False(_loading.loadingPanel.activeSelf);
        Assert.Equal(0f, _loading.blackdim.color.a, 3);

        // A load behind the overlay ends it full; the new lobby's LoadingOff then closes it.
        LobbyController _lobby = LobbyController.instance;
        // Counting earlier LoadingOff lines lets the wait detect the one made by the new lobby.
        int _offs = Debug.History.Count(l => l == "LoadingOff");
        // The reload creates a new LobbyController, and within a second the bar reaches 1 and the
        // text 100%.
        Click("World LoadScene \"Lobby Main\" true");
        Assert.True(Engine.RunUntil(() => _loading.textLoading.text == "Loading...100%", 1f));
        Assert.NotSame(_lobby, LobbyController.instance);
        Assert.Equal(1f, _loading.loadingBar.value);
        Assert.True(Engine.RunUntil(() => Debug.History.Count(l => l == "LoadingOff") > _offs, 1f));
        // A fresh LoadingOn then stays up less than 0.4 s and leaves the text reset to 0%.
        Click("PanelLoading LoadingOn");
        Engine.Run(0.2f);
        Assert.True(_loading.loadingPanel.activeSelf);
        Engine.Run(0.2f);
        Assert.False(_loading.loadingPanel.activeSelf);
        Assert.Equal("Loading...0%", _loading.textLoading.text);

        LoadingProgress _progress = LobbyController.instance.loadingProcess;
        // With timeScale at 0 the overlay still ends, so its timer does not follow scaled time;
        // the second StartLoadingProgress(3) at 2 s restarts the span, keeping the overlay up at 4
        // s and ending it by 5.1 s.
        Time.timeScale = 0f;
        _progress.StartLoadingProgress(3f);
        Engine.Run(2f);
        _progress.StartLoadingProgress(3f);
        Engine.Run(2f);
        Assert.True(_progress.objLoading.activeSelf);
        Engine.Run(1.1f);
        Assert.False(_progress.objLoading.activeSelf);
    }
}
