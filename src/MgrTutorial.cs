/*
 * Tracks a linear lobby tutorial as one step counter, indexTutorial, plus a separate upgrade
 * sub-counter, and drives the lobby's matching visuals through Lobby_ResourceDataLink. Each
 * Step_NN method sets indexTutorial to NN-1 and often triggers the lobby action with the same
 * number. ClearStep moves one step forward from any index 0 to 34 and then saves. Progress and
 * button unlock states persist in PlayerPrefs as a hand-built JSON string, which MiniJSON reads
 * back. The expected order is: set bStart, call LoadData_Tutorial, then SetData, which resumes
 * through StartStep at the start of the current section.
 */
using System.Collections.Generic;
using UnityEngine;

public class MgrTutorial : Singleton<MgrTutorial> {
    /// <summary>
    /// Gate for persistence: while false, SaveData_Tutorial and LoadData_Tutorial return at once,
    /// so nothing is read or written.
    /// </summary>
    public bool bStart = false;
    public int indexTutorial = 0;
    /// <summary>
    /// Not saved; LoadData_Tutorial derives each flag from its stateButton_ field (0 gives false,
    /// anything else true), and Step_01 clears all four.
    /// </summary>
    public bool bEnableButton_Survivor = true;
    public bool bEnableButton_Store = true;
    public bool bEnableButton_Friend = true;
    public bool bEnableButton_Arcade = true;
    /// <summary>
    /// Persisted unlock states; StartStep acts at indexes 28, 30, 33 and 34 only when the matching
    /// field equals 1.
    /// </summary>
    public int stateButton_Survivor = 0;
    public int stateButton_Store = 0;
    public int stateButton_Friend = 0;
    public int stateButton_Arcade = 0;
    public int stateReborn = 0;
    /// <summary>
    /// Position in the separate upgrade sub-tutorial, 0 to 5. stateUpgrade becomes 1 once it passes
    /// 4, and StartStep resets it to 0 when it jumps to step 28.
    /// </summary>
    public int indexTutorial_Upgrade = 0;
    public int stateUpgrade = 0;
    public int stateLevelUp = 0;
    /// <summary>
    /// Set only by LoadData_Tutorial, and only while bStart is true; until then SetData does
    /// nothing, so no resume runs on default field values.
    /// </summary>
    bool bLoadData = false;
    public void SetData()
    {
        if (!bLoadData)
        {
            return;
        }
        // StartStep runs first, so indexTutorial already holds its rewound value when the lobby's
        // SetData is called.
        StartStep();

        if (Lobby_ResourceDataLink.Instance != null)
        {
            Lobby_ResourceDataLink.Instance.SetData();
        }
    }
    public void StartStep()
    {
        // A player whose survivor button state is 1 but who has not finished the upgrade
        // sub-tutorial is moved to step 28 with the sub-tutorial restarted. Since 28 is past every
        // range below, only the later == 28 branch also reacts.
        if (stateButton_Survivor == 1  && stateUpgrade == 0)
        {
            indexTutorial = 28;
            indexTutorial_Upgrade = 0;

            if (Lobby_ResourceDataLink.Instance != null)
            {
                Lobby_ResourceDataLink.Instance.Action_Step29();
            }
            
        }

        // Rewinds an interrupted section to its first step. For example, a saved index of 9 falls
        // in 6..10, Step_07 sets it to 6, and the == 6 branch below replays Action_Step07.
        // Anything under 6 restarts the whole tutorial through Step_01, which also clears the
        // button states and saves. Indexes 27, 29, 31, 32 and 35 or more match no range and stay
        // as loaded.
        if (indexTutorial < 6)
        {
            indexTutorial = 0;
            Step_01();
        }
        else if (indexTutorial < 11)
        {
            Step_07();
        }
        else if (indexTutorial < 16)
        {
            Step_12();
        }
        else if (indexTutorial < 21)
        {
            Step_17();
        }
        else if (indexTutorial < 23)
        {
            Step_22();
        }
        else if (indexTutorial < 25)
        {
            Step_24();
        }
        else if (indexTutorial < 27)
        {
            Step_26();
        }

        // This chain reads the index left by the ranges above and triggers that section's opening
        // lobby action. For 21, 23 and 25, _PanelTextAlram.dealyTime is set to 10 before the toast
        // is shown.
        if (indexTutorial == 6)
        {
            if (Lobby_ResourceDataLink.Instance != null)
            {
                Lobby_ResourceDataLink.Instance.Action_Step07();
            }
        }
        else if (indexTutorial == 11)
        {
            if (Lobby_ResourceDataLink.Instance != null)
            {
                Lobby_ResourceDataLink.Instance.Action_Step12();
            }
        }
        else if (indexTutorial == 16)
        {
            if (Lobby_ResourceDataLink.Instance != null)
            {
                Lobby_ResourceDataLink.Instance.Action_Step17();
            }
        }
        else if (indexTutorial == 21)
        {
            Singleton<GameManager>.Instance._PanelTextAlram.dealyTime = 10.0f;
            Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("튜토리얼_STEP 21"));
            if (Lobby_ResourceDataLink.Instance != null)
            {
                Lobby_ResourceDataLink.Instance.Action_Step22();
            }
        }
        else if (indexTutorial == 23)
        {
            Singleton<GameManager>.Instance._PanelTextAlram.dealyTime = 10.0f;
            Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("튜토리얼_STEP 23"));
            if (Lobby_ResourceDataLink.Instance != null)
            {
                Lobby_ResourceDataLink.Instance.Action_Step24();
            }
        }
        else if (indexTutorial == 25)
        {
            Singleton<GameManager>.Instance._PanelTextAlram.dealyTime = 10.0f;
            Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("튜토리얼_STEP 25"));
            if (Lobby_ResourceDataLink.Instance != null)
            {
                Lobby_ResourceDataLink.Instance.Action_Step26();
            }
        }
        else if (indexTutorial == 28)
        {
            // Steps 28, 30, 33 and 34 replay their lobby action only once the matching button
            // state is 1; otherwise resuming there does nothing.
            if (stateButton_Survivor == 1)
            {
                if (Lobby_ResourceDataLink.Instance != null)
                {
                    Lobby_ResourceDataLink.Instance.Action_Step29();
                }
            }
            
        }
        else if (indexTutorial == 30)
        {
            if (stateButton_Store == 1)
            {
                if (Lobby_ResourceDataLink.Instance != null)
                {
                    Lobby_ResourceDataLink.Instance.Action_Step31();
                }
            }

        }
        else if (indexTutorial == 33)
        {
            if (stateButton_Friend == 1)
            {
                if (Lobby_ResourceDataLink.Instance != null)
                {
                    Lobby_ResourceDataLink.Instance.Action_Step34();
                }
            }
        }
        else if (indexTutorial == 34)
        {
            if (stateButton_Arcade == 1)
            {
                if (Lobby_ResourceDataLink.Instance != null)
                {
                    Lobby_ResourceDataLink.Instance.Action_Step35();
                }
            }
        }
    }
    /// <summary>
    /// Moves exactly one step forward: index n calls Step_(n+2), which sets index n+1. For example,
    /// 4 calls Step_06 and leaves 5. Index 34 goes straight to 35 with no step method, while 35 and
    /// above, or negatives, change nothing. The save at the end runs in every case, even when
    /// nothing changed.
    /// </summary>
    public void ClearStep()
    {
        if (indexTutorial == 0)
        {
            Step_02();
        }
        else if (indexTutorial == 1)
        {
            Step_03();
        }
        else if (indexTutorial == 2)
        {
            Step_04();
        }
        else if (indexTutorial == 3)
        {
            Step_05();
        }
        else if (indexTutorial == 4)
        {
            Step_06();
        }
        else if (indexTutorial == 5)
        {
            Step_07();
        }
        else if (indexTutorial == 6)
        {
            Step_08();
        }
        else if (indexTutorial == 7)
        {
            Step_09();
        }
        else if (indexTutorial == 8)
        {
            Step_10();
        }
        else if (indexTutorial == 9)
        {
            Step_11();
        }
        else if (indexTutorial == 10)
        {
            Step_12();
        }
        else if (indexTutorial == 11)
        {
            Step_13();
        }
        else if (indexTutorial == 12)
        {
            Step_14();
        }
        else if (indexTutorial == 13)
        {
            Step_15();
        }
        else if (indexTutorial == 14)
        {
            Step_16();
        }
        else if (indexTutorial == 15)
        {
            Step_17();
        }
        else if (indexTutorial == 16)
        {
            Step_18();
        }
        else if (indexTutorial == 17)
        {
            Step_19();
        }
        else if (indexTutorial == 18)
        {
            Step_20();
        }
        else if (indexTutorial == 19)
        {
            Step_21();
        }
        else if (indexTutorial == 20)
        {
            Step_22();
        }
        else if (indexTutorial == 21)
        {
            Step_23();
        }
        else if (indexTutorial == 22)
        {
            Step_24();
        }
        else if (indexTutorial == 23)
        {
            Step_25();
        }
        else if (indexTutorial == 24)
        {
            Step_26();
        }
        else if (indexTutorial == 25)
        {
            Step_27();
        }
        else if (indexTutorial == 26)
        {
            Step_28();
        }
        else if (indexTutorial == 27)
        {
            Step_29();
        }
        else if (indexTutorial == 28)
        {
            Step_30();
        }
        else if (indexTutorial == 29)
        {
            Step_31();
        }
        else if (indexTutorial == 30)
        {
            Step_32();
        }
        else if (indexTutorial == 31)
        {
            Step_33();
        }
        else if (indexTutorial == 32)
        {
            Step_34();
        }
        else if (indexTutorial == 33)
        {
            Step_35();
        }
        else if (indexTutorial == 34)
        {
            indexTutorial = 35;
        }

        SaveData_Tutorial();
    }
    /// <summary>
    /// Advances the upgrade sub-tutorial; from sub-step 4 it marks the upgrade part done, and it
    /// does not save.
    /// </summary>
    public void ClearStepUpgrade()
    {
        if (indexTutorial_Upgrade == 0)
        {
            Step_Upgrade_02();
        }
        else if (indexTutorial_Upgrade == 1)
        {
            Step_Upgrade_03();
        }
        else if (indexTutorial_Upgrade == 2)
        {
            Step_Upgrade_04();
        }
        else if (indexTutorial_Upgrade == 3)
        {
            Step_Upgrade_05();
        }
        else if (indexTutorial_Upgrade == 4)
        {
            // No lobby action runs for this sub-step; once the index is at 5, further calls leave
            // both fields untouched.
            indexTutorial_Upgrade = 5;
            stateUpgrade = 1;
        }
    }
    /// <summary>
    /// Resets the tutorial to its start, with all four buttons disabled and their states zeroed,
    /// then saves at once so the restart persists before any ClearStep. This is the only step that
    /// null-checks Lobby_ResourceDataLink.Instance; the other steps that call it dereference it
    /// directly and need the lobby link present.
    /// </summary>
    public void Step_01()
    {
        indexTutorial = 0;
        bEnableButton_Survivor = false;
        bEnableButton_Store = false;
        bEnableButton_Friend = false;
        bEnableButton_Arcade = false;

        stateButton_Survivor = 0;
        stateButton_Store = 0;
        stateButton_Friend = 0;
        stateButton_Arcade = 0;

        SaveData_Tutorial();
        if (Lobby_ResourceDataLink.Instance != null)
        {
            Lobby_ResourceDataLink.Instance.Action_Step01();
        }
    }

    /// <summary>
    /// Sets index 1, following the NN-1 rule. When reached through ClearStep, the save happens
    /// there, after this returns.
    /// </summary>
    public void Step_02()
    {
        indexTutorial = 1;
        Singleton<GameManager>.Instance.MiddleToast_Tutorial(I2.Loc.ScriptLocalization.Get("튜토리얼_STEP 5"));
        Lobby_ResourceDataLink.Instance.Action_Step02();

    }
    public void Step_03()
    {
        indexTutorial = 2;
        Lobby_ResourceDataLink.Instance.Action_Step03();

    }
    public void Step_04()
    {
        indexTutorial = 3;
        Lobby_ResourceDataLink.Instance.Action_Step04();

    }
    public void Step_05()
    {
        indexTutorial = 4;
        Lobby_ResourceDataLink.Instance.Action_Step05();

    }
    public void Step_06()      //버튼 활성화
    {
        // Only moves the index; no lobby action is triggered for this step.
        indexTutorial = 5;
     
    }
    public void Step_07()       //백희 트윈
    {
        indexTutorial = 6;
      
    }
    public void Step_08()       //이동버튼
    {
        indexTutorial = 7;
        Lobby_ResourceDataLink.Instance.Action_Step08();

    } 
    public void Step_09()       //자동버튼
    {
        indexTutorial = 8;
        Lobby_ResourceDataLink.Instance.Action_Step09();

    }
    public void Step_10()       //라이브 트윈
    {
        indexTutorial = 9;
        Lobby_ResourceDataLink.Instance.Action_Step10();


    }
    public void Step_11()       //떄려죽이자요!
    {
        indexTutorial = 10;
     
    }
    public void Step_12()       //보스전 강화
    {
        indexTutorial = 11;
        
    }
    public void Step_13()       //이동버튼 입력 안내창
    {
        // The delay is set before MiddleToast so this toast uses the value 10, unlike the toasts
        // in Step_24 and Step_26, which leave dealyTime as it is.
        Singleton<GameManager>.Instance._PanelTextAlram.dealyTime = 10.0f;
        Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("튜토리얼_STEP 29"));
        indexTutorial = 12;

        Lobby_ResourceDataLink.Instance.Action_Step13();
    }
    public void Step_14()       //이동버튼 클릭
    {
        indexTutorial = 13;

        Lobby_ResourceDataLink.Instance.Action_Step14();
    }
    
    public void Step_15()       //피통트윈
    {
        indexTutorial = 14;

        Lobby_ResourceDataLink.Instance.Action_Step15();
    }
    
    public void Step_16()       //보스보상트윈
    {
        indexTutorial = 15;

    }
    public void Step_17()       //상점버튼
    {
        indexTutorial = 16;

    }
   
    public void Step_18()       //도전토글
    {
        indexTutorial = 17;

        Lobby_ResourceDataLink.Instance.Action_Step18();
    }
    public void Step_19()       //선물버튼
    {
        indexTutorial = 18;

        Lobby_ResourceDataLink.Instance.Action_Step19();
    }
    public void Step_20()       //우편버튼
    {
        indexTutorial = 19;

        Lobby_ResourceDataLink.Instance.Action_Step20();
    }
    public void Step_21()       //광고보기버튼
    {
        indexTutorial = 20;
    }
    public void Step_22()       //스텟업그레이드 클릭 
    {
        indexTutorial = 21;

        Lobby_ResourceDataLink.Instance.Action_Step22();
    }
    public void Step_23()       //스텟업그레이드 트윈
    {
        // The lobby action runs while indexTutorial still holds 21, and the index becomes 22 only
        // afterwards; Steps 24 to 27 use the same order.
        Lobby_ResourceDataLink.Instance.Action_Step23();

        indexTutorial = 22;
    }
    public void Step_24()       //스킬 설명
    {
        Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("튜토리얼_STEP 23"));
        Lobby_ResourceDataLink.Instance.Action_Step24();
        indexTutorial = 23;
    }
    public void Step_25()       //스킬 트윈
    {
        Lobby_ResourceDataLink.Instance.Action_Step25();
        indexTutorial = 24;
    }
    public void Step_26()       //스킬레벨업 설명
    {
        Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("튜토리얼_STEP 25"));
        Lobby_ResourceDataLink.Instance.Action_Step26();
        indexTutorial = 25;
    }
    public void Step_27()       //스킬레벨업 트윈
    {
        Lobby_ResourceDataLink.Instance.Action_Step27();

        indexTutorial = 26;
    }
    public void Step_28()       //보스보상 설명
    {
        indexTutorial = 27;
        Lobby_ResourceDataLink.Instance.Action_Step28();
    }
    public void Step_29()      //스토리 모드 입장
    {
        // Steps 29 to 35 only move the index. Action_Step29, 31, 34 and 35 are triggered instead
        // from StartStep at indexes 28, 30, 33 and 34.
        indexTutorial = 28;

    }
    public void Step_30()      //강화 설명
    {
        indexTutorial = 29;
    }
    public void Step_31()      //강화 트윈
    {
        indexTutorial = 30;
    }
    public void Step_32()      //상점 입장
    {
        indexTutorial = 31;

    }
    public void Step_33()      //보스전보상 트윈
    {
        indexTutorial = 32;
    }
    public void Step_34()      //친구초대 입장
    {
        indexTutorial = 33;
    }
    public void Step_35()      //아케이드 입장
    {
        indexTutorial = 34;
  
    }
    /// <summary>
    /// With stateLevelUp nonzero, the first sub-step is skipped and the sub-tutorial starts at
    /// index 1 via Step_Upgrade_02; otherwise it starts at 0.
    /// </summary>
    public void Step_Upgrade_01()
    {
        if (stateLevelUp == 0)
        {
            indexTutorial_Upgrade = 0;
            Lobby_ResourceDataLink.Instance.Action_Upgrade_Step01();
        }
        else
        {
            Step_Upgrade_02();
        }
    }
    public void Step_Upgrade_02()
    {
        // Step_Upgrade_NN sets indexTutorial_Upgrade to NN-1. None of these save, so the sub-index
        // persists only with the next SaveData_Tutorial call.
        indexTutorial_Upgrade = 1;
        
        Lobby_ResourceDataLink.Instance.Action_Upgrade_Step02();
    }
    public void Step_Upgrade_03()
    {
        indexTutorial_Upgrade = 2;

        Lobby_ResourceDataLink.Instance.Action_Upgrade_Step03();
    }
    public void Step_Upgrade_04()
    {
        indexTutorial_Upgrade = 3;
     
        Lobby_ResourceDataLink.Instance.Action_Upgrade_Step04();
    }
    public void Step_Upgrade_05()
    {
        indexTutorial_Upgrade = 4;

        Lobby_ResourceDataLink.Instance.Action_Upgrade_Step05();
    }
    public void SaveData_Tutorial()
    {
        if (!bStart)
        {
            return;
        }

        string jsonData = "empty";

        // The JSON is built by hand. Key names must match those LoadData_Tutorial looks up, and
        // each value is a plain integer, so MiniJSON reads it back as a long. The bEnableButton_
        // flags are left out because loading derives them.
        jsonData = "{";
        jsonData += "\"indexTutorial\": " + indexTutorial + ", ";
        jsonData += "\"stateButton_Survivor\": " + stateButton_Survivor + ", ";
        jsonData += "\"stateButton_Store\": " + stateButton_Store + ", ";
        jsonData += "\"stateButton_Friend\": " + stateButton_Friend + ", ";
        jsonData += "\"stateButton_Arcade\": " + stateButton_Arcade + ", ";
        jsonData += "\"stateReborn\": " + stateReborn + ", ";
        jsonData += "\"indexTutorial_Upgrade\": " + indexTutorial_Upgrade + ", ";
        jsonData += "\"stateUpgrade\": " + stateUpgrade + ", ";
        jsonData += "\"stateLevelUp\": " + stateLevelUp + ", ";
        jsonData += "}";

        // Stored under one PlayerPrefs key; LoadData_Tutorial treats a missing key as the string
        // "empty".
        PlayerPrefs.SetString("jsonString_Tutorial", jsonData);
        Debug.Log(jsonData);
    }
    public void LoadData_Tutorial()
    {
        if (!bStart)
        {
            return;
        }

        Debug.Log("LoadData_Tutorial");
        // Set before the saved data is checked, so SetData is unlocked even on a first run with no
        // save.
        bLoadData = true;

        string jsonData = PlayerPrefs.GetString("jsonString_Tutorial", "empty");
        // With no save yet, the current field values are written as the first save and kept as
        // they are.
        if (jsonData == "empty")
        {
            SaveData_Tutorial();
            return;
        }

        // Turns HTML-escaped &quot; entities back into real quotes before parsing.
        jsonData = jsonData.Replace("&quot;", "\"");
        Debug.Log(jsonData);

        var dic = MiniJSON.Json.Deserialize(jsonData) as Dictionary<string, object>;

        // Each key is optional, and a missing one leaves its field at the current value. MiniJSON
        // returns whole numbers as long, so the value is unboxed as long first; casting the boxed
        // object straight to int would throw InvalidCastException.
        if (dic.ContainsKey("indexTutorial"))
        {
            long data1 = (long)dic["indexTutorial"];
            indexTutorial = (int)data1;
        }
        if (dic.ContainsKey("stateButton_Survivor"))
        {
            long data1 = (long)dic["stateButton_Survivor"];
            stateButton_Survivor = (int)data1;
        }
        if (dic.ContainsKey("stateButton_Store"))
        {
            long data1 = (long)dic["stateButton_Store"];
            stateButton_Store = (int)data1;
        }
        if (dic.ContainsKey("stateButton_Friend"))
        {
            long data1 = (long)dic["stateButton_Friend"];
            stateButton_Friend = (int)data1;
        }
        if (dic.ContainsKey("stateButton_Arcade"))
        {
            long data1 = (long)dic["stateButton_Arcade"];
            stateButton_Arcade = (int)data1;
        }
        if (dic.ContainsKey("stateReborn"))
        {
            long data1 = (long)dic["stateReborn"];
            stateReborn = (int)data1;
        }
        if (dic.ContainsKey("indexTutorial_Upgrade"))
        {
            long data1 = (long)dic["indexTutorial_Upgrade"];
            indexTutorial_Upgrade = (int)data1;
        }
        if (dic.ContainsKey("stateUpgrade"))
        {
            long data1 = (long)dic["stateUpgrade"];
            stateUpgrade = (int)data1;
        }
        if (dic.ContainsKey("stateLevelUp"))
        {
            long data1 = (long)dic["stateLevelUp"];
            stateLevelUp = (int)data1;
        }

        // Derives the unsaved enable flags: any nonzero state, not just 1, turns the button on.
        if (stateButton_Survivor == 0)
        {
            bEnableButton_Survivor = false;
        }
        else
        {
            bEnableButton_Survivor = true;
        }
        if (stateButton_Store == 0)
        {
            bEnableButton_Store = false;
        }
        else
        {
            bEnableButton_Store = true;
        }
        if (stateButton_Friend == 0)
        {
            bEnableButton_Friend = false;
        }
        else
        {
            bEnableButton_Friend = true;
        }
        if (stateButton_Arcade == 0)
        {
            bEnableButton_Arcade = false;
        }
        else
        {
            bEnableButton_Arcade = true;
        }
    }
}
