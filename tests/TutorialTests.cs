/*
 * Tests the lobby tutorial manager through the LobbyTest harness. Most tests start the game, drive
 * MgrTutorial by clicks or by writing its fields directly, then check the step index, the guide
 * text on screen and the JSON kept in PlayerPrefs under "jsonString_Tutorial". Guide returns an
 * empty string while the guide object is hidden, so an expected "" means no guide is up.
 * Engine.Reset stands in for a restart, so progress after it must come back from the saved JSON.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : LobbyTest
{
    private static MgrTutorial Tutorial
    {
        get { return Singleton<MgrTutorial>.Instance; }
    }

    private static string Guide()
    {
        return Shown("objGuide") ? Text("textGuide") : "";
    }

    [Fact]
    public void StepsAdvanceAndSavedProgressResumesAfterRestart()
    {
        StartGame();
        // A fresh game starts at index 0, and the guide number is always one above the index.
        Assert.Equal("Tutorial_Step_01", Guide());
        Assert.False(Shown("buttonSurvivor") || Shown("buttonStore") || Shown("buttonFriend") || Shown("buttonArcade"));
        // Eight clears move the index from 0 to 8, which shows Step_09.
        for (int i = 1; i <= 8; i++)
        {
            Click("MgrTutorial ClearStep");
        }
        Assert.Equal("Tutorial_Step_09", Guide());

        // After the restart the saved index 8 is not resumed as is: it is moved back to 6
        // (Step_07), and a matching log entry is expected.
        Engine.Reset();
        StartGame();
        Assert.Equal(6, Tutorial.indexTutorial);
        Assert.Equal("Tutorial_Step_07", Guide());
        Assert.True(Logged("튜토리얼_STEP 10"));
    }

    [Fact]
    public void ResumeRegroupsTheSavedStepAndShowsItsGuide()
    {
        StartGame();
        // saved step, survivor unlocked, upgrade part done (store unlocked); expected step and guide
        object[][] _cases = new object[][]
        {
            new object[] { 5, 0, 0, 0, "Tutorial_Step_01" },
            new object[] { 10, 0, 0, 6, "Tutorial_Step_07" },
            new object[] { 15, 0, 0, 11, "Tutorial_Step_12" },
            new object[] { 20, 0, 0, 16, "Tutorial_Step_17" },
            new object[] { 22, 0, 0, 21, "Tutorial_Step_22" },
            new object[] { 24, 0, 0, 23, "Tutorial_Step_24" },
            new object[] { 26, 0, 0, 25, "Tutorial_Step_26" },
            new object[] { 27, 0, 0, 27, "" },
            new object[] { 31, 1, 0, 28, "Tutorial_Step_29" },
            new object[] { 31, 1, 1, 31, "" },
            new object[] { 30, 1, 1, 30, "Tutorial_Step_31" },
        };
        // Each case writes the saved fields and keeps the store button at 1, then calls SetData to
        // regroup. For example, a saved 22 becomes 21 with Step_22, 27 stays 27 with no guide, and
        // 31 stays 31 only when the upgrade part is done; otherwise it drops to 28.
        foreach (object[] c in _cases)
        {
            Tutorial.indexTutorial = (int)c[0];
            Tutorial.stateButton_Survivor = (int)c[1];
            Tutorial.stateUpgrade = (int)c[2];
            Tutorial.stateButton_Store = 1;
            Lobby_ResourceDataLink.Instance.ClearAction();
            Tutorial.SetData();
            Assert.Equal((int)c[3], Tutorial.indexTutorial);
            Assert.Equal((string)c[4], Guide());
        }
    }

    [Fact]
    public void LevelAndDayGatesHoldEachStepUntilMet()
    {
        StartGame();
        PlayerGroupInfo _group = Singleton<World>.Instance.groupInfo;
        // step, level, day; the guide below the gate and at it
        object[][] _cases = new object[][]
        {
            new object[] { 28, 4, 1, "Tutorial_Step_29" },
            new object[] { 29, 1, 7, "Tutorial_Step_30" },
            new object[] { 30, 1, 8, "Tutorial_Step_31" },
            new object[] { 32, 1, 9, "Tutorial_Step_33" },
            new object[] { 33, 1, 11, "Tutorial_Step_34" },
            new object[] { 34, 5, 1, "Tutorial_Step_35" },
        };
        foreach (object[] c in _cases)
        {
            // A level above 1 marks a level gate, otherwise the gate is the day. The first pass
            // sets the gated value one short, so no guide should show. For example, {28, 4, 1}
            // first runs at level 3 and day 1, then at level 4, where Step_29 appears.
            bool _byLevel = (int)c[1] > 1;
            Tutorial.indexTutorial = (int)c[0];
            _group.level = (int)c[1] - (_byLevel ? 1 : 0);
            _group.totalCount_Day = (int)c[2] - (_byLevel ? 0 : 1);
            Lobby_ResourceDataLink.Instance.ClearAction();
            LobbyController.instance.CheckTutorialIndex();
            Assert.Equal("", Guide());

            _group.level = (int)c[1];
            _group.totalCount_Day = (int)c[2];
            LobbyController.instance.CheckTutorialIndex();
            Assert.Equal((string)c[3], Guide());
        }
        // Once every gate has been passed, all four lobby buttons show and the saved JSON records
        // the arcade button as 1.
        Assert.True(Shown("buttonSurvivor") && Shown("buttonStore") && Shown("buttonFriend") && Shown("buttonArcade"));
        Assert.Contains("\"stateButton_Arcade\": 1,", PlayerPrefs.GetString("jsonString_Tutorial"));
    }

    [Fact]
    public void ClearStepAdvancesOneStepAndSavesUpToTheLast()
    {
        StartGame();
        for (int i = 0; i <= 35; i++)
        {
            Tutorial.indexTutorial = i;
            Tutorial.ClearStep();
            // ClearStep adds one and stops at 35, so clearing at 35 leaves 35. The saved JSON must
            // begin with the new index.
            int _next = i < 35 ? i + 1 : 35;
            Assert.Equal(_next, Tutorial.indexTutorial);
            Assert.StartsWith("{\"indexTutorial\": " + _next + ",", PlayerPrefs.GetString("jsonString_Tutorial"));
        }
    }

    [Fact]
    public void UpgradeSubStepsEndWithTheUpgradePartDone()
    {
        StartGame();
        Tutorial.indexTutorial = 29;
        Tutorial.stateButton_Survivor = 1;
        Click("MgrTutorial Step_Upgrade_01");
        Assert.Equal(0, Tutorial.indexTutorial_Upgrade);
        Assert.Equal("Tutorial_Upgrade_Step_01", Guide());
        // Each ClearStepUpgrade moves the upgrade sub-index up by one, and its guide number is one
        // above the sub-index.
        for (int i = 1; i <= 4; i++)
        {
            Click("MgrTutorial ClearStepUpgrade");
            Assert.Equal(i, Tutorial.indexTutorial_Upgrade);
            Assert.Equal("Tutorial_Upgrade_Step_0" + (i + 1), Guide());
        }
        // The fifth clear marks the upgrade part done but leaves the main index at 29, even after
        // the lobby is entered again.
        Click("MgrTutorial ClearStepUpgrade");
        Assert.Equal(1, Tutorial.stateUpgrade);
        Assert.Equal(29, Tutorial.indexTutorial);
        EnterLobby();
        Assert.Equal(29, Tutorial.indexTutorial);

        // With stateLevelUp set, the upgrade sequence restarts at sub-index 1 rather than 0.
        Tutorial.stateLevelUp = 1;
        Click("MgrTutorial Step_Upgrade_01");
        Assert.Equal(1, Tutorial.indexTutorial_Upgrade);
        Assert.Equal("Tutorial_Upgrade_Step_02", Guide());
    }

    [Fact]
    public void SaveAndLoadRoundTripTheHandWrittenJson()
    {
        // A save before any load stores no key.
        Tutorial.SaveData_Tutorial();
        Assert.False(PlayerPrefs.HasKey("jsonString_Tutorial"));
        string _json = "{\"indexTutorial\": 17, \"stateButton_Survivor\": 1, \"stateButton_Store\": 0, \"stateButton_Friend\": 1, "
            + "\"stateButton_Arcade\": 0, \"stateReborn\": 2, \"indexTutorial_Upgrade\": 3, \"stateUpgrade\": 1, \"stateLevelUp\": 4, }";
        // The plain JSON and a copy with quotes written as &quot; must load to the same button
        // states. Each must save back as the plain form, trailing comma included.
        foreach (string _stored in new string[] { _json, _json.Replace("\"", "&quot;") })
        {
            PlayerPrefs.SetString("jsonString_Tutorial", _stored);
            Engine.Reset();
            Tutorial.bStart = true;
            Tutorial.LoadData_Tutorial();
            Assert.True(Tutorial.bEnableButton_Survivor && Tutorial.bEnableButton_Friend);
            Assert.False(Tutorial.bEnableButton_Store || Tutorial.bEnableButton_Arcade);
            Tutorial.SaveData_Tutorial();
            Assert.Equal(_json, PlayerPrefs.GetString("jsonString_Tutorial"));
        }
    }
}
