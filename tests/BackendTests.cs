/*
 * Drives the MgrNetwork and World singletons through a started game and checks the results against
 * PlayerPrefs, Debug.History lines and the active state of UI objects. Every test calls StartGame
 * first. It then calls MgrNetwork methods directly or issues Run command strings, and advances
 * simulated time with Engine.Run or Engine.Step before it asserts, so that delayed replies have
 * been handled. Counts taken with Count depend on everything logged earlier in the same test, so
 * some tests record a count first or clear the history. WithSetting swaps an environment variable
 * for a single block and then restores it; the sign-in name test and the cloud storage test rely
 * on this.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BackendTests : GameTest
{
    static MgrNetwork Net { get { return Singleton<MgrNetwork>.Instance; } }
    static World W { get { return Singleton<World>.Instance; } }

    /// <summary>
    /// Matches substrings, so a result of 1 for "gets 100 S_BULLET" means exactly one history line
    /// contains that text anywhere in it.
    /// </summary>
    static int Count(string text)
    {
        return Debug.History.Count(l => l.Contains(text));
    }

    /// <summary>
    /// Gives a reply holding only a "status" key, which is enough to call the handler delegates
    /// directly in the postbox and news tests.
    /// </summary>
    static Dictionary<string, object> Answer(string status)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["status"] = status;
        return dic;
    }

    /// <summary>
    /// The old value is restored even when body throws. If the variable was unset, old is null, and
    /// setting null removes the variable again.
    /// </summary>
    static void WithSetting(string name, string value, Action body)
    {
        string old = Environment.GetEnvironmentVariable(name);
        Environment.SetEnvironmentVariable(name, value);
        try { body(); }
        finally { Environment.SetEnvironmentVariable(name, old); }
    }

    /// <summary>
    /// The UUID from the first sign-in must be stored under the PlayerPrefs key "UUID" and must be
    /// reported both to the backend handler and to the ad user-id calls.
    /// </summary>
    [Fact]
    public void SignInKeepsUuidAndTellsBackendAndAds()
    {
        StartGame();
        string uuid = Net.UUID;
        Assert.Equal(uuid, PlayerPrefs.GetString("UUID"));
        Assert.True(Net.loginSuccessful);
        Assert.Same(Net, Net.playNanoo.mgrNetwork);
        Assert.True(Logged("PlayNANOO: player " + uuid + " 'Player'") && Logged("PlayNANOO: init"));
        Assert.True(Logged("Tapjoy: user id " + uuid) && Logged("AppLovin: rewarded video user " + uuid));

        // The data folder stays the same across this reset, so the second start must find the
        // stored UUID and reuse it. The cloud test changes the folder and expects a new UUID
        // instead.
        Engine.Reset();
        StartGame();
        Assert.Equal(uuid, Net.UUID);
        Assert.False(Logged("Error:"));
    }

    /// <summary>
    /// A sign-in name from UNITY_PLAYER_NAME replaces the group name only when that name is "None"
    /// or empty. In that case it also becomes strNickname. Any other group name, such as "Kept", is
    /// left as it is and becomes the nickname itself.
    /// </summary>
    [Fact]
    public void NicknameTakesSignInNameOnlyForEmptyOrNoneGroup()
    {
        StartGame();
        Assert.Equal("Player", W.groupInfo.groupName);
        // The starting group name must already be written into the "jsonString" save entry.
        Assert.Contains("\"Player\"", PlayerPrefs.GetString("jsonString"));
        WithSetting("UNITY_PLAYER_NAME", "Other", () =>
        {
            foreach (string name in new string[] { "None", "" })
            {
                W.groupInfo.groupName = name;
                Net.AuthenticateUser();
                Engine.Run(0.5f);
                Assert.Equal("Other", W.groupInfo.groupName);
                Assert.Equal("Other", Net.strNickname);
            }
            W.groupInfo.groupName = "Kept";
            Net.AuthenticateUser();
            Engine.Run(0.5f);
            Assert.Equal("Kept", Net.strNickname);
            Assert.Equal("Kept", W.groupInfo.groupName);
        });
    }

    /// <summary>
    /// Service and arcade init have already run during StartGame. Ad slot 1 must be on at rate 100,
    /// slots 2 and 3 off, with one banner. The season must be 1, with between 1 and 604800 seconds
    /// left, that is, at most 7 × 24 × 3600 seconds, or seven days.
    /// </summary>
    [Fact]
    public void ServiceAndArcadeInfoStoredAndPlayCountRaised()
    {
        StartGame();
        ServiceInfoData info = Net.serviceInfo;
        Assert.False(info.bForceUpdate || info.bBlockService || info.bCrossProm);
        Assert.True(info.bEnableAds_01);
        Assert.Equal(100, info.rateAds_01);
        Assert.False(info.bEnableAds_02 || info.bEnableAds_03);
        Assert.Single(Net.listBanner);
        Assert.Equal(1, W.arcadeInfo.countSeason);
        Assert.InRange(W.arcadeInfo.seasonLeftTime, 1, 604800);

        Run("MgrNetwork SendData_ArcadePlayRecord 100 World.currentPlayerInfo");
        Run("MgrNetwork SendData_ArcadePlayRecord 50 World.currentPlayerInfo");
        Assert.Equal(2, W.arcadeInfo.countPlay);
        // The local play count is zeroed before init, so the count of 2 that follows must be
        // supplied again by SendArcadeInit rather than kept locally.
        W.arcadeInfo.countPlay = 0;
        Run("MgrNetwork SendArcadeInit");
        Assert.Equal(2, W.arcadeInfo.countPlay);
        Assert.Equal(1, W.arcadeInfo.stateReceiveSeasonReward);
        Assert.Equal(1, W.arcadeInfo.stateReceiveDailyReward);
    }

    /// <summary>
    /// After one play and an arcade init, both the season and the day reward buttons must show in
    /// the arcade lobby. Claiming the day reward must switch only the day panel to complete. The
    /// season claim then grants 100 S_BULLET.
    /// </summary>
    [Fact]
    public void ArcadeLobbyShowsClaimsAndSeasonDayAndDailyMessageRewardsAreGivenOnce()
    {
        StartGame();
        Run("MgrNetwork SendData_ArcadePlayRecord 10 World.currentPlayerInfo");
        Run("MgrNetwork SendArcadeInit");
        Run("LobbyController ClickArcadeMode");
        Engine.Step();
        PanelArcadeLobby_RewardInfo_Season season = PanelArcadeLobby_RewardInfo_Season.Instance;
        PanelArcadeLobby_RewardInfo_Day day = PanelArcadeLobby_RewardInfo_Day.Instance;
        Assert.True(season.objButtonReceive.activeInHierarchy && day.objButtonReceive.activeInHierarchy);
        Run("MgrNetwork SendData_Reward_Day");
        Engine.Run(0.5f);
        Assert.True(day.objComplete.activeSelf && !day.objButtonReceive.activeSelf && season.objButtonReceive.activeSelf);
        Net.SendData_Reward_Season();
        Engine.Run(0.5f);
        Assert.True(season.objComplete.activeSelf && !season.objButtonReceive.activeSelf);
        Assert.Equal(1, Count("gets 100 S_BULLET"));

        // Both states are forced back to claimable here. The reward count staying at 1 shows that
        // neither reward is granted a second time.
        W.arcadeInfo.stateReceiveSeasonReward = 1;
        W.arcadeInfo.stateReceiveDailyReward = 1;
        Net.SendData_Reward_Season();
        Net.SendData_Reward_Day();
        Engine.Run(0.5f);
        Assert.Equal(1, W.arcadeInfo.stateReceiveSeasonReward);
        Assert.Equal(1, W.arcadeInfo.stateReceiveDailyReward);
        Assert.Equal(1, Count("gets 100 S_BULLET"));

        // Two daily message claims in a row must grant the 30 S_BULLET only once.
        Net.SendReward_DailyMsg();
        Net.SendReward_DailyMsg();
        Engine.Run(0.5f);
        Assert.Equal(1, Count("gets 30 S_BULLET"));
    }

    [Fact]
    public void SentGiftsListedInPopupAndClaimed()
    {
        StartGame();
        Net.StartSendPack01();
        Net.SendGiftItem_Friend("FRIEND-1", "VACCINE", 2, 10, "hi");
        Engine.Run(2f);
        Run("LobbyController CheckWifi_GiftBox");
        Engine.Run(1f);
        // After the postbox reload, the list holds these three codes in this order. The two
        // VACCINE sent to FRIEND-1 are only logged for that friend's postbox and do not appear
        // here.
        Assert.Equal(new string[] { "S_BULLET", "MATERIALS", "BOTTLE_CAPS" }, Net.listGiftItem.Select(g => g.item_code));
        Assert.True(Logged("postbox of FRIEND-1 gets 2 VACCINE"));

        // Claiming the first row adds its bullets, for a total of 1000 here, and removes it from
        // the list. After one step, only the two remaining item rows exist in the scene.
        Run("GiftBox_Item(Clone) ClickReward");
        Assert.Equal(1000, W.countBullet);
        Assert.Equal(new string[] { "MATERIALS", "BOTTLE_CAPS" }, Net.listGiftItem.Select(g => g.item_code));
        Engine.Step();
        Assert.Equal(2, Engine.LiveObjects.Count(o => o.name == "GiftBox_Item(Clone)"));
        Assert.False(Logged("Error:"));
    }

    /// <summary>
    /// Each row is "code field [amount]". Granting 3 of a code must change only its World field, by
    /// 3 or by the third cell. For example, "FOOD_MAX countFood 200" adds 200 and "EXP exp" adds 3,
    /// and every other field listed in the table stays the same.
    /// </summary>
    [Fact]
    public void GiftCodesAddToTheirOwnCounter()
    {
        StartGame();
        string[] table =
        {
            "S_BULLET countBullet", "BOTTLE_CAPS countCap", "VACCINE countSerum", "FOOD countFood", "WATER countWater",
            "MATERIALS countWood", "PARTS countParts", "BARBED_WIRE countFence", "EXP exp", "COMBAT_GEAR countArmor",
            "GRENADE countBomb", "KNIFE countKnife", "STIMULANT countCan", "MUZZLE_BRAKE countCompensator",
            "CUSTOM_GRIP countGrip", "LARGE_MAGAZINE countMagazine", "LASER_SCOPE countScope",
            "UPGRADE_SEARCH_FOOD levelFindFood", "UPGRADE_SEARCH_WATER levelFindWater", "UPGRADE_SEARCH_MATERIALS levelFindWood",
            "UPGRADE_SEARCH_PARTS levelFindParts", "UPGRADE_COMBAT_SKILL countBattleBook", "UPGRADE_FIELD_MANUAL levelArmor",
            "UPGRADE_GRENADE levelBomb", "UPGRADE_KNIFE levelKnife", "UPGRADE_STIMULANT levelCan",
            "UPGRADE_MUZZLE_BRAKE levelCompensator", "UPGRADE_CUSTOM_GRIP levelGrip", "UPGRADE_LARGE_MAGAZINE levelMagazine",
            "UPGRADE_EFFECTIVE_COMBAT levelBestWeapon", "UPGRADE_MEMORY levelBrain", "UPGRADE_CAR levelCar",
            "FOOD_MAX countFood 200", "WATER_MAX countWater 200"
        };
        string[] fields = table.Select(t => t.Split(' ')[1]).Distinct().ToArray();
        W.countFood = 100;
        W.countWater = 100;
        foreach (string row in table)
        {
            string[] cell = row.Split(' ');
            // The values are snapshotted by reflection before each grant, so each name must be a
            // public int field of World, or GetField or the int cast fails.
            Dictionary<string, int> before = fields.ToDictionary(f => f, f => (int)typeof(World).GetField(f).GetValue(W));
            Net.GetGiftItem(cell[0], 3);
            foreach (string f in fields)
            {
                // The delta is 0 for every field except the row's own. That field expects the
                // row's amount when a third cell is present, and otherwise 3.
                int delta = f != cell[1] ? 0 : cell.Length > 2 ? int.Parse(cell[2]) : 3;
                Assert.True(before[f] + delta == (int)typeof(World).GetField(f).GetValue(W), row + ": " + f);
            }
        }
    }

    [Fact]
    public void SurvivorCodesAddCharacterOfTierAndFavouriteWeapon()
    {
        StartGame();
        // A fixed seed keeps the random choice of survivor the same on every run.
        UnityEngine.Random.InitState(8);
        W.indexFavoriteWeapon = 2;
        string[] codes = { "SURVIVOR_RANDOM_C", "SURVIVOR_RANDOM_B", "SURVIVOR_RANDOM_A", "SURVIVOR_RANDOM_S", "SURVIVOR_RANDOM_SS" };
        // Codes C, B, A, S and SS map to tiers 1 to 5. The newest player must have that tier, its
        // character table row must agree, and the row's weapon type must be the favourite, 2.
        for (int tier = 1; tier <= 5; tier++)
        {
            Net.GetGiftItem(codes[tier - 1], 1);
            PlayerInfo added = W.listPlayer[W.listPlayer.Count - 1];
            Google2u.characterRow row = Google2u.character.Instance.Rows.First(r => r._id == added.playerID);
            Assert.Equal(tier, added.playerTier);
            Assert.Equal(tier, row._tier);
            Assert.Equal(2, row._weapon_type);
        }
        // The event code gives a fixed character: id 41 at tier 5.
        Net.GetGiftItem("SURVIVOR_EVENT_SS", 1);
        Assert.Equal(41, W.listPlayer[W.listPlayer.Count - 1].playerID);
        Assert.Equal(5, W.listPlayer[W.listPlayer.Count - 1].playerTier);
    }

    [Fact]
    public void ExpBuffAndSpinCodesStartThem()
    {
        StartGame();
        LobbyController lobby = LobbyController.instance;
        foreach (int x in new int[] { 2, 3, 5 })
        {
            // Each EXP_X code sets the buff multiplier to its number and shows the buff icon in
            // the lobby.
            Net.GetGiftItem("EXP_X" + x, 20);
            Assert.Equal(x, Singleton<MgrTime>.Instance.effectExpBuff);
            Assert.True(lobby.ctrExpBuff.objBuff.activeSelf);
        }
        foreach (string spin in new string[] { "NORMAL_SPIN", "PREMIUM_SPIN" })
        {
            Net.GetGiftItem(spin, 1);
            Assert.Equal(spin == "NORMAL_SPIN", lobby.objSpinFree.activeSelf);
            Assert.Equal(spin != "NORMAL_SPIN", lobby.objSpinSpecail.activeSelf);
            // The count is taken before time runs, so the next assertion sees exactly the one
            // postbox line to the player's own UUID that this spin produced.
            int sent = Count("PlayNANOO: postbox of " + Net.UUID);
            Engine.Run(1.5f);
            Assert.Equal(sent + 1, Count("PlayNANOO: postbox of " + Net.UUID));
        }
    }

    [Fact]
    public void PostboxListRebuiltOnlyWhenItemIsPresent()
    {
        StartGame();
        Net.SendGiftItem("EXP", 5, 10);
        Engine.Run(0.5f);
        Net.PostboxItem_NoLoadingBar();
        Engine.Run(0.5f);
        Assert.Single(Net.listGiftItem);
        // The stored reply delegate is called directly. A success reply without an "item" key
        // leaves the one entry in place, while a reply with an empty item list clears the list.
        PlayNANOO.PlayNANOODelegate reply = Net.playNanoo._playNANOOHandler.OnPostboxItemDelegate;
        reply(Answer("success"));
        Assert.Single(Net.listGiftItem);
        Dictionary<string, object> empty = Answer("success");
        empty["item"] = new ArrayList();
        reply(empty);
        Assert.Empty(Net.listGiftItem);
    }

    [Fact]
    public void NewsListFilledAndPanelOpenedOrLobbyReshownOnError()
    {
        StartGame();
        LobbyController lobby = LobbyController.instance;
        Run("LobbyController CheckWifi_News");
        Engine.Run(0.5f);
        // The news reply fills three items in this order, and each carries a forum path as its
        // url.
        Assert.Equal(new string[] { "Notice", "Update notes", "Events" }, Net.listNewsItem.Select(n => n.title));
        Assert.Equal("forum/en_US/1", Net.listNewsItem[0].url);
        // The news panel must replace the lobby canvas with the loading overlay closed, and it
        // must be registered in MgrPopupObject's popup list.
        Assert.True(lobby.objNews.activeSelf && !lobby.canvasLobby.activeSelf && !lobby.objLoading.activeSelf);
        Assert.Contains(lobby.objNews, MgrPopupObject.Instance.objPopups);

        // An error reply from the forum thread handler must show the lobby canvas again.
        Net.playNanoo._playNANOOHandler.OnForumThreadDelegate(Answer("error"));
        Assert.True(lobby.canvasLobby.activeSelf);
    }

    [Fact]
    public void LanguageNamesMapToLocaleCodes()
    {
        StartGame();
        // Each row is "language code". Most names map to an underscore or a hyphen code, and
        // Italian falls back to ko_KR.
        string[] table = { "Korean ko_KR", "English en_US", "Chinese zh_CN", "Taiwan zh_TW", "Japanese ja_JP", "Spanish es-ES",
            "Portuguese pt-PT", "German de-DE", "French fr-FR", "Russian ru-RU", "Italian ko_KR" };
        string old = I2.Loc.LocalizationManager.CurrentLanguage;
        try
        {
            foreach (string row in table)
            {
                I2.Loc.LocalizationManager.CurrentLanguage = row.Split(' ')[0];
                // The history is cleared for each row, so Logged only sees lines from this
                // language's two requests.
                Debug.History.Clear();
                Net.RequestNewsData();
                Net.SendServiceInit();
                Engine.Run(0.2f);
                string code = row.Split(' ')[1];
                // The code must appear in two logged forms, "_language_code" and "language=", in
                // the lines written by the two requests.
                Assert.True(Logged("_language_code " + code) && Logged("language=" + code + "&"), row);
            }
            // The last row leaves the ko_KR news list loaded, so its first title is checked
            // against the ko_KR text.
            Assert.Equal("공지사항", Net.listNewsItem[0].title);
        }
        finally
        {
            // CurrentLanguage is read and set as a static here, so it is restored even when an
            // assertion fails.
            I2.Loc.LocalizationManager.CurrentLanguage = old;
        }
    }

    [Fact]
    public void CouponGrantsOnceAndWarnsOtherwiseEndingOverlayEitherWay()
    {
        StartGame();
        GameObject overlay = LobbyController.instance.objLoading;
        TMPro.TextMeshProUGUI warning = Singleton<GameManager>.Instance._PanelTextAlram.textBottomWarring;
        // WELCOME100 grants 100 bullets the first time only. The repeat and the unknown code
        // "NOPE" grant nothing, and the loading overlay started before each try must be closed
        // again every time.
        foreach (string code in new string[] { "WELCOME100", "WELCOME100", "NOPE" })
        {
            LobbyController.instance.loadingProcess.StartLoadingProgress(10f);
            Run("PlayNANOO CouponCheck " + code);
            Assert.Equal(100, W.countBullet);
            Assert.False(overlay.activeSelf);
        }
        // Two warnings are expected, one for the repeated code and one for the unknown code. The
        // last one leaves its message in the bottom warning text.
        Assert.Equal(2, Count("PlayEffect common_sfx_tooltip_warning"));
        Assert.Equal("존재하지 않는 쿠폰 코드입니다.", warning.text);
        Run("PlayNANOO CouponCheck PREORDER");
        Engine.Run(2f);
        // PREORDER must log all four of these gifts within two seconds.
        foreach (string gift in new string[] { "3000 S_BULLET", "3000 MATERIALS", "300 BOTTLE_CAPS", "1 SURVIVOR_EVENT_SS" })
        {
            Assert.True(Logged("gets " + gift), gift);
        }
    }

    [Fact]
    public void CloudLoadFailsUntilSavedThenRestoresAllOnAFreshDataFolder()
    {
        // A fresh storage folder per run ensures that the first load finds no saved data.
        WithSetting("NANOO_STORAGE_PATH", Path.Combine(Path.GetTempPath(), "nanoo-test-" + Guid.NewGuid().ToString("N")), () =>
        {
            StartGame();
            // A load before any save must fail with the expected message and leave the game in
            // Lobby Main.
            Net.Nanoo_LoadData();
            Engine.Run(1.5f);
            Assert.Equal("불러오기를 실패했습니다. 고객센터에 문의해 주세요.", Singleton<GameManager>.Instance._PanelTextAlram.textMiddle.text);
            Assert.Equal("Lobby Main", Engine.CurrentScene);
            string uuid = Net.UUID;
            // Values are set across several managers so that every save key checked below carries
            // data to restore.
            W.countBullet = 77;
            MgrData data = Singleton<MgrData>.Instance;
            data.stateProductId1 = 1;
            data.mapIdBoss = 2;
            data.countSendGift_Friend = 3;
            Singleton<MgrTutorial>.Instance.stateReborn = 1;
            Singleton<MgrMission>.Instance.missionDatas[Singleton<MgrMission>.Instance.missionDatas.Keys.First()] = 4;
            // The hidden save marker is shown here so that a successful save can be seen to hide
            // it.
            MgrNewItems.Instance.objHidden_Setting_Save.SetActive(true);
            Net.Nanoo_SaveData();
            Engine.Run(0.5f);
            Assert.Equal("저장 완료", Singleton<GameManager>.Instance._PanelTextAlram.textMiddle.text);
            Assert.False(MgrNewItems.Instance.objHidden_Setting_Save.activeSelf);
            string[] keys = { "jsonString", "jsonString_InAppPurchase", "jsonString_Map", "jsonString_Mission", "jsonString_Tutorial", "jsonString_Friend" };
            string[] saved = keys.Select(k => PlayerPrefs.GetString(k)).ToArray();

            // A new local data folder makes the next start a new player, with a different UUID and
            // zero bullets.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
            Engine.Reset();
            StartGame();
            Assert.NotEqual(uuid, Net.UUID);
            Assert.Equal(0, W.countBullet);
            Net.Nanoo_LoadData();
            // The load restarts the game through StartScene and then returns to Lobby Main. After
            // that, the UUID, the bullets and all six save strings must match what was saved.
            Assert.True(Engine.RunUntil(() => Engine.CurrentScene == "StartScene", 5f));
            Assert.True(Engine.RunUntil(() => Engine.CurrentScene == "Lobby Main", 20f));
            Assert.Equal(uuid, Net.UUID);
            Assert.Equal(uuid, PlayerPrefs.GetString("UUID"));
            Assert.Equal(77, W.countBullet);
            Assert.Equal(saved, keys.Select(k => PlayerPrefs.GetString(k)));
            Assert.False(Logged("Error:"));
        });
    }

    [Fact]
    public void PlayNanooPagesReachTheStandIn()
    {
        StartGame();
        // Each page command only logs what it would open. The forum line names the player, and the
        // help line carries the UUID and the prompt text.
        Run("PlayNANOO OpenForum");
        Run("PlayNANOO OpenForumView forum/en_US/2");
        Run("PlayNANOO OpenScreenshot");
        Run("PlayNANOO OpenHelp");
        Assert.True(Logged("would open the forum for 'Player'") && Logged("would open the forum page forum/en_US/2"));
        Assert.True(Logged("would open the screenshot share") && Logged("would open help for " + Net.UUID + " with prompts 'Please enter item key value.'"));
    }
}
